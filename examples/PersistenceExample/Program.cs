/*
 * Exercises the persistence layer end to end with one made-up project. Main builds an
 * AnalyzedProject holding one architecture smell, one abstraction smell and one implementation
 * smell. It saves the project under the solution path given on the command line, reads the stored
 * smells back and prints them. It then changes the first smell's status, writes the edited list
 * back, saves the same project a second time and prints what is read back. The second printout
 * shows the status as it stands after the analyser's save has run again.
 */
using System;
using System.Collections.Generic;
using Wellarex.ActionHub;
using Wellarex.ActionHub.Persistence;
using Wellarex.BE;
using Wellarex.BE.ArchSmellsNS;
using Wellarex.BE.DesignSmellsNS;
using Wellarex.BE.ImplSmellsNS;
using Wellarex.Utils;

namespace Wellarex.Examples
{
    // Saves an analysis as the analyser does, reads it back and edits a status as the Action Hub does.
    class Program
    {
        static void Main(string[] args)
        {
            // The solution path is required; the folder is optional and is passed on as an empty
            // string when omitted.
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: PersistenceExample <solution path> [folder]");
                return;
            }
            string solutionName = args[0];
            string folderPath = args.Length > 1 ? args[1] : "";

            AnalyzedProject project = new AnalyzedProject("Billing");
            // Cause repeats the smell name because the cause texts in ArchSmellConstants are keyed
            // by smell name.
            project.GetArchitectureSmellList().Add(new ArchSmellItem { SmellName = "God Component", NamespaceName = "Billing.Core",
                Cause = "God Component", Instances = "32000 lines of code", ResponsibleClasses = "Invoice, Ledger" });
            project.GetAbstractionSmellList().Add(new DesignSmellItem { SmellName = "Unutilized Abstraction", NamespaceName = "Billing.Core",
                ClassName = "IExporter", FileName = "IExporter.cs", Cause = "Unutilized Abstraction", Instances = "IExporter", Type = new AnalyzedType(1) });
            project.GetImplSmellList().Add(new ImplSmellItem { SmellName = "Long Method", NamespaceName = "Billing.Core", ClassName = "Invoice",
                FileName = "Invoice.cs", MethodName = "Total", MethodParameterListStr = "int, string", Description = "The method has 120 lines of code." });

            SmellPersistence persistence = new SmellPersistence(TelemetrySource.Wellarex);
            persistence.SaveAnalysisResults(solutionName, new List<AnalyzedProject> { project }, folderPath);
            List<SmellItem> smells = persistence.RetrieveAnalysisResults(solutionName, project.ProjectName, folderPath);
            Print("Saved:", smells);

            // Needs at least one retrieved smell; an empty list makes smells[0] throw
            // ArgumentOutOfRangeException.
            persistence.UpdateSmellStatus(smells[0], SmellStatus.Refactor, solutionName);
            persistence.UpdateAnalysisResults(smells, solutionName, folderPath);
            persistence.SaveAnalysisResults(solutionName, new List<AnalyzedProject> { project }, folderPath);
            Print("Saved again after the status change:", persistence.RetrieveAnalysisResults(solutionName, project.ProjectName, folderPath));
        }

        static void Print(string title, List<SmellItem> smells)
        {
            Console.WriteLine(title);
            foreach (SmellItem smell in smells)
            {
                // Implementation smells keep their detail in Description, matching ImplSmellItem,
                // which has no Cause.
                string detail = smell.SmellType.Equals(SmellType.Impl) ? smell.Description : smell.Cause;
                Console.WriteLine("  " + smell.SmellType + " | " + smell.Name + " | " + smell.Status + " | " + detail);
            }
        }
    }
}
