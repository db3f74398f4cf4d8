/*
 * Tests that SmellPersistence round-trips smells through per-project ".dat" files, carries each
 * smell's GUID and status across re-analysis, and writes one status-change report per change to
 * the shared spool file. Each test saves analysed projects into a fresh temporary folder, reads
 * them back, and optionally edits statuses through UpdateSmellStatus or SetDirtyProjects before
 * calling UpdateAnalysisResults. The solution path is never created on disk; it is only the key
 * that TelemetryUtils hashes into a project id and folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Wellarex.ActionHub;
using Wellarex.ActionHub.Persistence;
using Wellarex.BE;
using Wellarex.BE.ArchSmellsNS;
using Wellarex.BE.DesignSmellsNS;
using Wellarex.BE.ImplSmellsNS;
using Wellarex.Utils;
using Xunit;

namespace Wellarex.Tests
{
    public class SmellPersistenceTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own GUID-based solution key
        /// and folder, and saved files from one test never feed another.
        /// </summary>
        private readonly string _solution = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "App.sln");
        private readonly string _folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly SmellPersistence _persistence = new SmellPersistence(TelemetrySource.Wellarex);

        /// <summary>
        /// Every smell gets the same class, file and description, so the smells differ only by
        /// method name, which is how the tests pick them out again.
        /// </summary>
        private static AnalyzedProject Project(string name, params string[] longMethods)
        {
            AnalyzedProject project = new AnalyzedProject(name);
            foreach (string method in longMethods)
            {
                project.GetImplSmellList().Add(new ImplSmellItem { SmellName = "Long Method", NamespaceName = "App", ClassName = "Invoice",
                    FileName = "Invoice.cs", MethodName = method, MethodParameterListStr = "", Description = "Too long" });
            }
            return project;
        }

        private void Save(params AnalyzedProject[] projects)
        {
            _persistence.SaveAnalysisResults(_solution, projects.ToList(), _folder);
        }

        /// <summary>
        /// The default name reads every project in the folder; the two-project test relies on this
        /// when it finds both "Edited" and "Other" in one list.
        /// </summary>
        private List<SmellItem> Read(string project = "")
        {
            return _persistence.RetrieveAnalysisResults(_solution, project, _folder);
        }

        /// <summary>
        /// The spool file is shared by all tests and lives in the real Wellarex data folder, so
        /// reports are filtered by smell GUID rather than counted in total.
        /// </summary>
        private static List<string> SpooledReports(string guid)
        {
            return File.ReadAllLines(Path.Combine(TelemetryUtils.WellarexFolderPath, "spool.txt")).Where(x => x.Contains(guid)).ToList();
        }

        [Fact]
        public void SavedSmellsReadBackWithEveryField()
        {
            AnalyzedProject project = new AnalyzedProject("Prj");
            project.GetArchitectureSmellList().Add(new ArchSmellItem { SmellName = "God Component", NamespaceName = "App.Core",
                Cause = "God Component", Instances = "LOC 32000, types 40", ResponsibleClasses = "Invoice, Ledger" });
            project.GetAbstractionSmellList().Add(new DesignSmellItem { SmellName = "Unutilized Abstraction", NamespaceName = "App.Core",
                ClassName = "IExporter", FileName = "IExporter.cs", Cause = "Unutilized Abstraction", Instances = "IExporter", Type = new AnalyzedType(1) });
            project.GetImplSmellList().Add(new ImplSmellItem { SmellName = "Long Parameter List", NamespaceName = "App.Core", ClassName = "Invoice",
                FileName = "Invoice.cs", MethodName = "Total", MethodParameterListStr = "int, string", Description = "Has 7 parameters, limit is 5" });
            Save(project);

            List<SmellItem> smells = Read();
            Assert.Equal(3, smells.Count);
            // Freshly saved smells are expected to start as Identified and to each get their own
            // GUID.
            Assert.All(smells, x => Assert.Equal(SmellStatus.Identified, x.Status));
            Assert.All(smells, x => Assert.Equal("Prj", x.ProjectName));
            Assert.Equal(3, smells.Select(x => x.GUID).Distinct().Count());

            SmellItem arch = smells.Single(x => x.SmellType == SmellType.Arch);
            // The stored form is expected to turn a comma inside a field into an apostrophe:
            // "Invoice, Ledger" comes back as "Invoice' Ledger".
            Assert.Equal(("God Component", "App.Core", "Invoice' Ledger"), (arch.Name, arch.NamespaceName, arch.ResponsibleClasses));
            Assert.Equal("The tool detected this smell because the namespace exceeds the size thresholds: LOC 32000' types 40", arch.Cause);

            SmellItem design = smells.Single(x => x.SmellType == SmellType.Design);
            // AnalyzedType(1) is expected to read back as "interface".
            Assert.Equal(("Unutilized Abstraction", "App.Core", "IExporter", "interface", "IExporter.cs"),
                (design.Name, design.NamespaceName, design.ClassName, design.TypeType, design.FilePath));
            Assert.Equal("The tool detected this smell because no other type uses this type: IExporter", design.Cause);

            SmellItem impl = smells.Single(x => x.SmellType == SmellType.Impl);
            // The parameter list "int, string" is expected to lose its space and come back as
            // "int,string", while the description's comma becomes an apostrophe.
            Assert.Equal(("Long Parameter List", "App.Core", "Invoice", "Invoice.cs", "Total", "int,string", "Has 7 parameters' limit is 5"),
                (impl.Name, impl.NamespaceName, impl.ClassName, impl.FilePath, impl.MethodName, impl.MethodParamListStr, impl.Description));
        }

        [Fact]
        public void ReSavingKeepsFoundSmellsAddsNewOnesAndReportsGoneOnesRefactored()
        {
            Save(Project("Prj", "A", "B"));
            List<SmellItem> stored = Read();
            SmellItem a = stored.Single(x => x.MethodName == "A");
            SmellItem b = stored.Single(x => x.MethodName == "B");
            // This changes smell a inside the stored list itself, so the next call writes the
            // Wrong status to disk.
            _persistence.UpdateSmellStatus(a, SmellStatus.Wrong, _solution);
            _persistence.UpdateAnalysisResults(stored, _solution, _folder);

            // The second analysis drops B and adds C: A must keep its GUID and Wrong status, C
            // starts as Identified, and B is spooled once as going from Identified to Refactored,
            // tagged with the Wellarex source.
            Save(Project("Prj", "A", "C"));

            List<SmellItem> smells = Read();
            Assert.Equal(new[] { "A", "C" }, smells.Select(x => x.MethodName).OrderBy(x => x));
            Assert.Equal((a.GUID, SmellStatus.Wrong), smells.Where(x => x.MethodName == "A").Select(x => (x.GUID, x.Status)).Single());
            Assert.Equal(SmellStatus.Identified, smells.Single(x => x.MethodName == "C").Status);
            Assert.EndsWith(",Identified,Refactored,Wellarex", Assert.Single(SpooledReports(b.GUID)));
        }

        [Fact]
        public void ReSavingIntoAGivenFolderReadsAndWritesThatFolder()
        {
            Save(Project("Prj", "A"));
            List<SmellItem> stored = Read();
            _persistence.UpdateSmellStatus(stored[0], SmellStatus.Drop, _solution);
            _persistence.UpdateAnalysisResults(stored, _solution, _folder);

            // Statuses must be merged from the given folder, and the solution's own project folder
            // must not receive a Prj.dat.
            Save(Project("Prj", "A", "B"));

            Assert.Equal(new[] { ("A", SmellStatus.Drop), ("B", SmellStatus.Identified) }, Read().Select(x => (x.MethodName, x.Status)).OrderBy(x => x.MethodName));
            Assert.False(File.Exists(Path.Combine(TelemetryUtils.getProjectFolderPath(_solution), "Prj.dat")));
        }

        [Fact]
        public void ReSavingAProjectWhoseSmellsAreAllGoneEmptiesItsFile()
        {
            Save(Project("Prj", "A"));
            string guid = Read().Single().GUID;

            // Once A has vanished the project reads back empty; a second empty save must add no
            // new report for A, so exactly one line carries its GUID.
            Save(Project("Prj"));
            Assert.Empty(Read());
            Save(Project("Prj"));

            Assert.Single(SpooledReports(guid));
        }

        [Fact]
        public void SavingEditedStatusesRewritesOnlyTheEditedProject()
        {
            Save(Project("Edited", "A"), Project("Other", "B"));
            List<SmellItem> original = Read();
            // Cloning keeps the original list unchanged, so SetDirtyProjects can find the one
            // project whose status differs.
            List<SmellItem> edited = original.Select(x => (SmellItem)x.Clone()).ToList();
            edited.Single(x => x.ProjectName == "Edited").Status = SmellStatus.Refactor;
            string otherFile = Path.Combine(_folder, "Other.dat");
            DateTime written = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Setting a fixed old write time on the other project's file lets the final assertion
            // show that the file was not rewritten.
            File.SetLastWriteTimeUtc(otherFile, written);

            SmellPersistence persistence = new SmellPersistence(TelemetrySource.VisualStudio);
            persistence.SetDirtyProjects(original, edited);
            persistence.UpdateAnalysisResults(edited, _solution, _folder);

            Assert.Equal(SmellStatus.Refactor, Read("Edited").Single().Status);
            Assert.Equal(SmellStatus.Identified, Read("Other").Single().Status);
            Assert.Equal(written, File.GetLastWriteTimeUtc(otherFile));
        }

        [Fact]
        public void ReadingSkipsUnknownLinesAndProjectsWithoutAFile()
        {
            // Of the three lines, only the last is expected to survive: the first is not a smell
            // record and the second names an unknown smell type. The valid line holds a GUID first
            // and a status last.
            List<SmellItem> smells = new SmellRetriever().RetrieveStoredSmells(
                "not a smell\ng1,Bogus Smell,Prj,App,Invoice,Invoice.cs,Total,,Too long,Wrong\ng2,Long Method,Prj,App,Invoice,Invoice.cs,Total,,Too long,Wrong\n");

            Assert.Equal(("g2", SmellStatus.Wrong), (Assert.Single(smells).GUID, smells[0].Status));
            // A project with no ".dat" file in the folder is expected to give an empty list.
            Assert.Empty(Read("Missing"));
        }

        [Fact]
        public void UpdateSmellStatusSpoolsOneReportAndNotifiesTheView()
        {
            Save(Project("Prj", "A"));
            SmellItem smell = Read().Single();
            var changed = new List<string>();
            smell.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            new SmellPersistence(TelemetrySource.VisualStudio).UpdateSmellStatus(smell, SmellStatus.Drop, _solution);

            // The status change must raise PropertyChanged exactly once, for "Status", so a bound
            // view refreshes.
            Assert.Equal(new[] { "Status" }, changed);

            string report = Assert.Single(SpooledReports(smell.GUID));
            // The report carries the hashed project id between commas, and it ends with the smell
            // name, an empty field, the old status, the new status and the source.
            Assert.Contains("," + TelemetryUtils.getProjectId(_solution) + ",", report);
            Assert.EndsWith(",Long Method,,Identified,Drop,VisualStudio", report);
        }

        [Fact]
        public void SavingWithoutAFolderUsesTheSolutionsOwnFolder()
        {
            string otherSolution = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "App.sln");

            // Without a folder argument, results go to TelemetryUtils.getProjectFolderPath for the
            // solution. A different solution path hashes to a different folder, so it reads back
            // nothing.
            _persistence.SaveAnalysisResults(_solution, new List<AnalyzedProject> { Project("Prj", "A") });

            Assert.Equal("A", _persistence.RetrieveAnalysisResults(_solution).Single().MethodName);
            Assert.Empty(_persistence.RetrieveAnalysisResults(otherSolution));
            Assert.True(File.Exists(Path.Combine(TelemetryUtils.getProjectFolderPath(_solution), "Prj.dat")));
        }
    }
}
