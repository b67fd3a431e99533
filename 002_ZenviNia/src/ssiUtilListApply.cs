/*
 * Holds the option words of a highlight-list command and runs that command through a script. The
 * script highlights or selects nodes or elements given by a list, or clears the list. The static
 * constructor fills the words and sets init. Both methods do nothing when init is false or when
 * another command is running.
 */
using System;
using System.Collections.Generic;

using Rhino;
using Rhino.Commands;

namespace ZenviNia
{
	public class ssiUtilListApply
	{
		public static string mCmdName;
	    public static string mMode;
	    public static string mSelect;
	    public static string mView;
	    public static string mNodes;
	    public static string mElements;
	    public static string mType;
	    public static string mTrue;
	    public static string mFalse;
	    public static string mResetHidden;
	    public static string mClear;
		public static string mListDef;
	    /// <summary>
	    /// Gates both methods. GGRhinoUtil.init writes it, and that first access also triggers the
	    /// static constructor.
	    /// </summary>
	    internal static bool init;

        static ssiUtilListApply()
        {
            ssiUtilListApply.mCmdName = LicenseSettings.commandPrefix + " Highlight List";
            ssiUtilListApply.mMode = "Highlight";
            ssiUtilListApply.mSelect = "Selection";
            ssiUtilListApply.mView = "Hidden";
            ssiUtilListApply.mNodes = "Nodes";
            ssiUtilListApply.mElements = "Elements";
            ssiUtilListApply.mType = "Type";
            ssiUtilListApply.mTrue = "True";
            ssiUtilListApply.mFalse = "False";
            ssiUtilListApply.mResetHidden = "ResetHidden";
            ssiUtilListApply.mClear = "Clear";
            ssiUtilListApply.mListDef = "";
            ssiUtilListApply.init = true;
        }

        public static void applyListCmd(bool nodes, bool select, string list)
        {
	        if(!init)
		        return;
	        if(Rhino.Commands.Command.InCommand()) {
		        return;
            }
	        // Example: for nodes, selection and the list "1,2", the script is the command name
	        // followed by Type Nodes Highlight Selection 1,2 and a newline.
	        string strHilight = mCmdName + ' ' + mType + ' ';
	        if (nodes)
		        strHilight += mNodes;
	        else
		        strHilight += mElements;
	        strHilight += ' ' + mMode + ' ';
	        if (select)
		        strHilight += mSelect;
	        else
		        strHilight += mView;
	        // mListDef holds the list only while RunScript runs and is empty again afterwards.
	        mListDef = list;
	        strHilight += ' ' + list + "\n";
	        RhinoApp.RunScript(strHilight, false);
	        mListDef = "";
        }

        public static void clearListCmd()
        {
	        if (init) {
		        if (Rhino.Commands.Command.InCommand())
			        return;
		        // Sends the command name followed by the Clear word, with no list.
		        RhinoApp.RunScript(mCmdName + ' ' + mClear, false);
	        }
        }
	}
}
