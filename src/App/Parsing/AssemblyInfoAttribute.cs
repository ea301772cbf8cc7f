namespace App.Parsing
{
    /// <summary>
    /// Marker attribute. The constructor keeps nothing, so its string argument does not affect
    /// behaviour.
    /// </summary>
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
