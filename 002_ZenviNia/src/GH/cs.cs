/// <summary>
/// Names and descriptions of the section cut, frame property and cold-formed profile components
/// and their inputs. Their text is not part of the source: each gives its own name.
/// </summary>
internal static class cs
{
    /// <summary>
    /// Each value comes from nameof, so it is a compile-time constant equal to the identifier and
    /// is inlined wherever it is used. Renaming a constant also rewrites the text it holds, and any
    /// comparison against the old text would then differ.
    /// </summary>
    internal const string _jj = nameof(_jj);
    internal const string _mv = nameof(_mv);
    internal const string _mx = nameof(_mx);
    internal const string _mz = nameof(_mz);
    internal const string _n1 = nameof(_n1);
    internal const string _n3 = nameof(_n3);
    internal const string _n7 = nameof(_n7);
    internal const string _nf = nameof(_nf);
    internal const string _ng = nameof(_ng);
    internal const string _nh = nameof(_nh);
    internal const string _ni = nameof(_ni);
    internal const string _nj = nameof(_nj);
    internal const string _nt = nameof(_nt);
    internal const string _nu = nameof(_nu);
    internal const string _nw = nameof(_nw);
    internal const string _nx = nameof(_nx);
    /// <summary>
    /// Digits after the underscore are part of the identifier, so _o5 holds the three-character
    /// text _o5, not a number.
    /// </summary>
    internal const string _o5 = nameof(_o5);
    internal const string _o7 = nameof(_o7);
    internal const string _o8 = nameof(_o8);
    internal const string _of = nameof(_of);
    internal const string _og = nameof(_og);
    internal const string _oh = nameof(_oh);
    internal const string _ol = nameof(_ol);
    internal const string _ox = nameof(_ox);
    internal const string _oz = nameof(_oz);
    internal const string _p6 = nameof(_p6);
    /// <summary>
    /// Constants with nearby names, like _p6, _p7 and _p8, are unrelated strings to the compiler.
    /// Their order here has no effect on their values.
    /// </summary>
    internal const string _p7 = nameof(_p7);
    internal const string _p8 = nameof(_p8);
    internal const string _pa = nameof(_pa);
    internal const string _pc = nameof(_pc);
    internal const string _pd = nameof(_pd);
    internal const string _pe = nameof(_pe);
    internal const string _pg = nameof(_pg);
    internal const string _ph = nameof(_ph);
    internal const string _pi = nameof(_pi);
    internal const string _pj = nameof(_pj);
    internal const string _pn = nameof(_pn);
    internal const string _pp = nameof(_pp);
    internal const string _pq = nameof(_pq);
    internal const string _pr = nameof(_pr);
    internal const string _pw = nameof(_pw);
    internal const string _px = nameof(_px);
    internal const string _py = nameof(_py);
    /// <summary>
    /// The underscore stays in the value: nameof(_u) gives the two-character text _u, not u.
    /// </summary>
    internal const string _u = nameof(_u);
    internal const string _w = nameof(_w);
    internal const string _w0 = nameof(_w0);
    internal const string _w1 = nameof(_w1);
    internal const string _w2 = nameof(_w2);
    internal const string _w3 = nameof(_w3);
    internal const string _w4 = nameof(_w4);
    internal const string _w7 = nameof(_w7);
    internal const string _x0 = nameof(_x0);
    internal const string _x1 = nameof(_x1);
    internal const string _x2 = nameof(_x2);
    internal const string _x3 = nameof(_x3);
    internal const string _x4 = nameof(_x4);
    internal const string _x5 = nameof(_x5);
    internal const string _x6 = nameof(_x6);
    internal const string _x7 = nameof(_x7);
    internal const string _x8 = nameof(_x8);
    internal const string _x9 = nameof(_x9);
    internal const string _xv = nameof(_xv);
    internal const string _xx = nameof(_xx);
    internal const string _xz = nameof(_xz);
    internal const string _y0 = nameof(_y0);
    internal const string _y2 = nameof(_y2);
    internal const string _y3 = nameof(_y3);
    internal const string _y4 = nameof(_y4);
    internal const string _y5 = nameof(_y5);
    internal const string _y7 = nameof(_y7);
    internal const string _y9 = nameof(_y9);
    internal const string _ya = nameof(_ya);
    internal const string _yb = nameof(_yb);
    internal const string _zf = nameof(_zf);
    /// <summary>
    /// As const members of a static class, these values cannot change at run time and are read as,
    /// for example, cs._zg without an instance.
    /// </summary>
    internal const string _zg = nameof(_zg);
}
/// <summary>
/// Name prefixes and descriptions shared by the section cut, frame property and cold-formed
/// profile components. Their text is not part of the source: each gives its own name.
/// </summary>
internal static class _cs
{
    /// <summary>
    /// Declared outside any namespace, like cs. The two class names differ only by the leading
    /// underscore, so cs._x0 and _cs._x name members of different classes.
    /// </summary>
    internal const string _4 = nameof(_4);
    /// <summary>
    /// An identifier made only of digits after the underscore is legal because the underscore comes
    /// first, so nameof(_42) yields the text _42.
    /// </summary>
    internal const string _42 = nameof(_42);
    internal const string _43 = nameof(_43);
    internal const string _47 = nameof(_47);
    internal const string _48 = nameof(_48);
    internal const string _54 = nameof(_54);
    internal const string _55 = nameof(_55);
    internal const string _61 = nameof(_61);
    internal const string _63 = nameof(_63);
    internal const string _64 = nameof(_64);
    internal const string _o1 = nameof(_o1);
    internal const string _o2 = nameof(_o2);
    /// <summary>
    /// Longer identifiers such as _omp26 follow the same scheme: the whole identifier, letters and
    /// digits, becomes the value, and nothing is parsed from it.
    /// </summary>
    internal const string _omp26 = nameof(_omp26);
    internal const string _on = nameof(_on);
    internal const string _onp13 = nameof(_onp13);
    internal const string _oom12 = nameof(_oom12);
    internal const string _oom19 = nameof(_oom19);
    internal const string _oon14 = nameof(_oon14);
    internal const string _os11 = nameof(_os11);
    internal const string _ot = nameof(_ot);
    internal const string _ov = nameof(_ov);
    internal const string _ow = nameof(_ow);
    /// <summary>
    /// _x and _y hold their own two-character text. They are separate from the _x-prefixed and
    /// _y-prefixed constants in cs, which carry different values.
    /// </summary>
    internal const string _x = nameof(_x);
    internal const string _y = nameof(_y);
}
