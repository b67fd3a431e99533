/*
 * Supplies string keys for the import components and their inputs as static members of ggStrings.
 * Nearly every member is a constant whose value is its own identifier, so the name and the key
 * cannot drift apart. Two members are instead computed when the type is initialized, by passing
 * their own name to StringResources.GuidText. Callers only read these members, and nothing here
 * changes after initialization.
 */
namespace ZenviNia.GH
{
    /// <summary>
    /// Names and descriptions of the model import components and their inputs. Their text is not
    /// part of the source: each gives its own name.
    /// </summary>
    internal static class ggStrings
    {
        /// <summary>
        /// nameof makes each value equal to the member's identifier, so renaming a member also
        /// changes its value. Any code that stored or compared the old text would then stop
        /// matching. Being const, the value is copied into the code that uses it at compile time.
        /// </summary>
        internal const string dhfa = nameof(dhfa);
        internal const string dhfb = nameof(dhfb);
        internal const string dhfc = nameof(dhfc);
        internal const string dhfd = nameof(dhfd);
        internal const string dhfe = nameof(dhfe);
        internal const string dhff = nameof(dhff);
        internal const string dhfg = nameof(dhfg);
        internal const string dhhq = nameof(dhhq);
        internal const string dhhr = nameof(dhhr);
        internal const string dhhy = nameof(dhhy);
        internal const string dhhz = nameof(dhhz);
        internal const string dhis = nameof(dhis);
        internal const string dhit = nameof(dhit);
        internal const string dhiu = nameof(dhiu);
        internal const string dhjg = nameof(dhjg);
        internal const string dhjh = nameof(dhjh);
        internal const string dhji = nameof(dhji);
        internal const string dhjj = nameof(dhjj);
        internal const string dhjk = nameof(dhjk);
        internal const string dhjl = nameof(dhjl);
        internal const string dhjm = nameof(dhjm);
        internal const string dhjn = nameof(dhjn);
        internal const string dhjo = nameof(dhjo);
        internal const string dhjp = nameof(dhjp);
        internal const string dhjq = nameof(dhjq);
        internal const string dhjr = nameof(dhjr);
        internal const string dhjt = nameof(dhjt);
        internal const string dhju = nameof(dhju);
        internal const string dhjv = nameof(dhjv);
        internal const string dhjw = nameof(dhjw);
        internal const string dhjx = nameof(dhjx);
        internal const string dhjy = nameof(dhjy);
        internal const string dhkc = nameof(dhkc);
        internal const string dhkd = nameof(dhkd);
        internal const string dhke = nameof(dhke);
        internal const string dhkh = nameof(dhkh);
        internal const string dhki = nameof(dhki);
        /// <summary>
        /// This is static readonly rather than const because its value comes from a method call at
        /// run time. It therefore cannot appear in attribute arguments, switch case labels or
        /// default parameter values. It is set when the class's type initializer runs, and reading
        /// a const member does not trigger that initializer. If GuidText throws, reading this field
        /// or dhmf fails with a TypeInitializationException.
        /// </summary>
        internal static readonly string dhkl = StringResources.GuidText(nameof(dhkl));
        internal const string dhkm = nameof(dhkm);
        internal const string dhkn = nameof(dhkn);
        internal const string dhko = nameof(dhko);
        internal const string dhkp = nameof(dhkp);
        internal const string dhkq = nameof(dhkq);
        internal const string dhkr = nameof(dhkr);
        internal const string dhks = nameof(dhks);
        internal const string dhkt = nameof(dhkt);
        internal const string dhku = nameof(dhku);
        internal const string dhkv = nameof(dhkv);
        internal const string dhkw = nameof(dhkw);
        internal const string dhkx = nameof(dhkx);
        internal const string dhky = nameof(dhky);
        internal const string dhkz = nameof(dhkz);
        internal const string dhla = nameof(dhla);
        internal const string dhlb = nameof(dhlb);
        internal const string dhlc = nameof(dhlc);
        internal const string dhld = nameof(dhld);
        internal const string dhle = nameof(dhle);
        internal const string dhlf = nameof(dhlf);
        internal const string dhlg = nameof(dhlg);
        internal const string dhlh = nameof(dhlh);
        internal const string dhli = nameof(dhli);
        internal const string dhlj = nameof(dhlj);
        internal const string dhlk = nameof(dhlk);
        internal const string dhll = nameof(dhll);
        internal const string dhlm = nameof(dhlm);
        internal const string dhln = nameof(dhln);
        internal const string dhlo = nameof(dhlo);
        internal const string dhlp = nameof(dhlp);
        internal const string dhlq = nameof(dhlq);
        internal const string dhlr = nameof(dhlr);
        internal const string dhls = nameof(dhls);
        internal const string dhlt = nameof(dhlt);
        internal const string dhlv = nameof(dhlv);
        internal const string dhlw = nameof(dhlw);
        internal const string dhlx = nameof(dhlx);
        internal const string dhly = nameof(dhly);
        internal const string dhlz = nameof(dhlz);
        internal const string dhma = nameof(dhma);
        internal const string dhmc = nameof(dhmc);
        internal const string dhmd = nameof(dhmd);
        /// <summary>
        /// Like dhkl, this value is computed during type initialization. Static field initializers
        /// run in the order they are written, so dhkl is set before this one.
        /// </summary>
        internal static readonly string dhmf = StringResources.GuidText(nameof(dhmf));
    }
}
