namespace ZenviNia
{
    /// <summary>
    /// The components' texts, looked up by key. The tables that hold the texts are not part of the
    /// source: each lookup gives its key.
    /// </summary>
    internal static class GHLocalization
    {
        internal static class tGH
        {
            /// <summary>A component's or menu's text.</summary>
            internal static string UI(string key)
            {
                return key;
            }

            /// <summary>An input's or output's nickname.</summary>
            internal static string UIn(string key)
            {
                return key;
            }

            /// <summary>An input's or output's description.</summary>
            internal static string UDe(string key)
            {
                return key;
            }

            /// <summary>An input's description, as an input with options shows it.</summary>
            internal static string UIDe(string key)
            {
                return key;
            }
        }
    }
}
