/*
 * One implementation smell, located down to the method; the parameter list is kept as a single
 * string, such as "int, string".
 */
namespace Wellarex.BE.ImplSmellsNS
{
    public class ImplSmellItem
    {
        public string SmellName { get; set; }
        public string NamespaceName { get; set; }
        public string ClassName { get; set; }
        public string FileName { get; set; }
        public string MethodName { get; set; }
        public string MethodParameterListStr { get; set; }
        public string Description { get; set; }
    }
}
