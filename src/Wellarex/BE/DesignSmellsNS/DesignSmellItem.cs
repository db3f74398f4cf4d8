/*
 * One design smell, located by namespace, class and file; Type carries the kind of type it was
 * found in.
 */
namespace Wellarex.BE.DesignSmellsNS
{
    public class DesignSmellItem
    {
        public string SmellName { get; set; }
        public string NamespaceName { get; set; }
        public string ClassName { get; set; }
        public string FileName { get; set; }
        public string Cause { get; set; }
        public string Instances { get; set; }
        public AnalyzedType Type { get; set; }
    }
}
