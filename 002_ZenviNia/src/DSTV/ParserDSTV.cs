using System;
using ZenviNia.STEP;

namespace ZenviNia.DSTV
{
    public class ParserDSTV
    {
        internal static BaseClassDSTV Parse(string str)
        {
            // The type name is resolved by reflection against classes in ZenviNia.DSTV. Unknown
            // types, very short lines and lines starting with "Class" all yield null.
            int step = 0;
            string type = "", repN = "";
            while (true)
            {
                if (string.IsNullOrEmpty(str))
                    return null;
                if (str.Length < 5 || str.StartsWith("Class"))
                    return null;
                ParserSTEP.bhSplitStepLine(str, out step, out type, out repN);
                if (string.IsNullOrEmpty(type))
                    return null;
                repN = repN.Trim();
                BaseClassDSTV ans = BaseClassDSTV.Construct(type, repN);
                if (ans == null)
                    return null;
                ans.StepId = step;
                return ans;
            }
        }
    }
}
