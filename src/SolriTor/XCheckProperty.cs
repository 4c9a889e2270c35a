namespace SolriTor
{
    /// <summary>
    /// What OAuthControl.CtlGetUri asks for on the authorize page: Scope and Browser are escaped
    /// into the query, and Display is sent by its member name.
    /// </summary>
    public class XCheckProperty
    {
        public string Scope { get; set; }
        public string Browser { get; set; }
        public DisplayEnum Display { get; set; }
    }
}
