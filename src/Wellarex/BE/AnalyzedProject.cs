/*
 * Groups a project's smells by kind in six lists. Two lists hold architecture and implementation
 * smells, and four hold design smells: abstraction, encapsulation, modularization and hierarchy,
 * all typed DesignSmellItem. The getters hand out the lists themselves, so callers fill a project
 * by adding to them, as the example program does.
 */
using System.Collections.Generic;
using Wellarex.BE.ArchSmellsNS;
using Wellarex.BE.DesignSmellsNS;
using Wellarex.BE.ImplSmellsNS;

namespace Wellarex.BE
{
    // The smells that the analyser found in one project.
    public class AnalyzedProject
    {
        /// <summary>
        /// Created once and readonly, so each list lives as long as the project and is never null.
        /// </summary>
        private readonly List<ArchSmellItem> _architectureSmells = new List<ArchSmellItem>();
        /// <summary>
        /// The four design lists share one item type; the list an item is added to is what marks
        /// its category.
        /// </summary>
        private readonly List<DesignSmellItem> _abstractionSmells = new List<DesignSmellItem>();
        private readonly List<DesignSmellItem> _encapsulationSmells = new List<DesignSmellItem>();
        private readonly List<DesignSmellItem> _modularizationSmells = new List<DesignSmellItem>();
        private readonly List<DesignSmellItem> _hierarchySmells = new List<DesignSmellItem>();
        private readonly List<ImplSmellItem> _implSmells = new List<ImplSmellItem>();

        public AnalyzedProject(string projectName)
        {
            ProjectName = projectName;
        }

        public string ProjectName { get; }

        public List<ArchSmellItem> GetArchitectureSmellList()
        {
            return _architectureSmells;
        }

        public List<DesignSmellItem> GetAbstractionSmellList()
        {
            return _abstractionSmells;
        }

        public List<DesignSmellItem> GetEncapsulationSmellList()
        {
            return _encapsulationSmells;
        }

        public List<DesignSmellItem> GetModularizationSmellList()
        {
            return _modularizationSmells;
        }

        public List<DesignSmellItem> GetHierarchySmellList()
        {
            return _hierarchySmells;
        }

        public List<ImplSmellItem> GetImplSmellList()
        {
            return _implSmells;
        }
    }
}
