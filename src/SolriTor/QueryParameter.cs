namespace SolriTor
{
    /// <summary>
    /// One extra header for HttpProxy.MyRequest: Name is the header's name and Value its text.
    /// </summary>
    public class QueryParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
