/*
 * One architecture smell, located by namespace only; ResponsibleClasses names the types involved
 * in one string.
 */
namespace Wellarex.BE.ArchSmellsNS
{
    public class ArchSmellItem
    {
        public string SmellName { get; set; }
        public string NamespaceName { get; set; }
        public string Cause { get; set; }
        public string Instances { get; set; }
        public string ResponsibleClasses { get; set; }
    }
}
