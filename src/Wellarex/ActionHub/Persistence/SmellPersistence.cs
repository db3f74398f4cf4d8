/*
 * Keeps each project's detected smells in a per-project .dat file, in a folder chosen from the
 * solution name. Each file is DES-encrypted and holds one comma-separated line per smell.
 * SaveAnalysisResults writes a fresh file for a project that has none yet; otherwise it merges the
 * new analysis with the stored smells, so matched smells keep their GUID and status. The private
 * _dirtyProjects list is the shared state: merges, status changes and SetDirtyProjects add project
 * names to it, and UpdateAnalysisResults rewrites only those projects' files and then clears the
 * list. A status change therefore reaches disk only when UpdateAnalysisResults is called
 * afterwards with a list holding that project's smells.
 */
using Wellarex.BE.ArchSmellsNS;
using Wellarex.BE.DesignSmellsNS;
using System.Collections.Generic;
using Wellarex.BE;
using Wellarex.Utils;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Linq;

namespace Wellarex.ActionHub.Persistence
{
    public class SmellPersistence
    {
        /// <summary>
        /// Converted to a string and sent with every status-change report this class makes.
        /// </summary>
        public TelemetrySource TelemetrySource { get; }
        public SmellPersistence(TelemetrySource source)
        {
            TelemetrySource = source;
            // Starts empty, is filled by merges and status updates, and is emptied by
            // UpdateAnalysisResults.
            _dirtyProjects = new List<string>();
        }

        /// <summary>
        /// Each project in the list is handled on its own. When its .dat file already exists, the
        /// stored smells are merged with the new ones; otherwise the file is written straight from
        /// the analysis with new GUIDs and Identified status. An empty folderPath falls back to the
        /// solution's folder.
        /// </summary>
        public void SaveAnalysisResults(string solutionName, List<AnalyzedProject> list, string folderPath = "")
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                folderPath = TelemetryUtils.getProjectFolderPath(solutionName);
            }

            foreach (AnalyzedProject prj in list) {
                // The file name is the project name plus .dat, the same name
                // RetrieveAnalysisResults and UpdateAnalysisResults build, so a project name must
                // be usable as a file name.
                string filePath = Path.Combine(folderPath, prj.ProjectName + ".dat");
                if (File.Exists(filePath))
                {
                    UpdateAnalysisInfo(solutionName, prj, folderPath);
                }
                else
                {
                    CreateAnalysisInfo(prj, filePath);
                }
            }
		}
        /// <summary>
        /// Merges by identity rather than by GUID: each current smell is looked up among the stored
        /// ones, and a stored match takes its place, so the smell keeps its old GUID and status.
        /// E.g. stored A (Refactor) and B (Identified) against a new analysis with A and C give A
        /// still Refactor, C as Identified, and B reported as moved to Refactored.
        /// </summary>
        private void UpdateAnalysisInfo(string solutionName, AnalyzedProject prj, string folderPath)
        {
            List<SmellItem> OldSmellsList = RetrieveAnalysisResults(solutionName, prj.ProjectName, folderPath);
            List<SmellItem> currSmellsList = GetSmells(prj);
            List<SmellItem> combinedSmellsList = new List<SmellItem>();
            foreach (SmellItem currentSmell in currSmellsList)
            {
                SmellItem lastFoundSmell = GetExistingMatchingSmell(OldSmellsList, currentSmell);
                if (lastFoundSmell != null)
                {
                    combinedSmellsList.Add(lastFoundSmell); // Old smell found matching
                    // Removing the match stops a second identical current smell from matching the
                    // same stored one. It also leaves OldSmellsList holding only the smells that
                    // are gone.
                    OldSmellsList.Remove(lastFoundSmell);
                }
                else
                {
                    currentSmell.Status = SmellStatus.Identified;
                    combinedSmellsList.Add(currentSmell); // New smell found
                }
            }
            // Stored smells no longer found are reported as moved to Refactored unless they
            // already were. They are not added to the combined list, so the rewrite drops them
            // from the file.
            foreach (var notFounds in OldSmellsList)
            {
                if (!notFounds.Status.Equals(SmellStatus.Refactored))
                {
                    SpoolerUtils.ReportSmellStatusChange(TelemetryUtils.getProjectId(solutionName), notFounds.GUID, notFounds.Name,
                    notFounds.Cause, notFounds.Status.ToString(), SmellStatus.Refactored.ToString(),TelemetrySource.ToString());
                }
            }
            // Marks every project that owns a smell in the combined list, so UpdateAnalysisResults
            // rewrites its file.
            SetAllProjectsDirty(combinedSmellsList);
            if (!_dirtyProjects.Contains(prj.ProjectName))
            {
                _dirtyProjects.Add(prj.ProjectName); // rewritten even when all its smells are gone
            }
            // Any project still dirty from earlier calls is rewritten here too, from whatever of
            // its smells this list holds.
            UpdateAnalysisResults(combinedSmellsList, solutionName, folderPath);
        }

        private void SetAllProjectsDirty(List<SmellItem> combinedSmellsList)
        {
            foreach (SmellItem items in combinedSmellsList) {
                if (!_dirtyProjects.Contains(items.ProjectName))
                {
                    _dirtyProjects.Add(items.ProjectName);
                }
            }
        }

        /// <summary>
        /// The fields compared differ by smell type. Arch smells compare name, project, namespace,
        /// cause and responsible classes; design smells compare name, namespace, class and cause;
        /// impl smells compare name, namespace, class, method and description. GUID and status are
        /// never compared, the first stored match in list order wins, and a type outside these
        /// three matches nothing.
        /// </summary>
        private SmellItem GetExistingMatchingSmell(List<SmellItem> oldSmells, SmellItem newSmell)
        {
            if (newSmell.SmellType.Equals(SmellType.Arch))
            {
                foreach (SmellItem oldSmell in oldSmells.Where(x => x.SmellType.Equals(newSmell.SmellType)))
                {
                    if (oldSmell.Name.Equals(newSmell.Name) && oldSmell.ProjectName.Equals(newSmell.ProjectName)
                    && oldSmell.NamespaceName.Equals(newSmell.NamespaceName) && oldSmell.Cause.Equals(newSmell.Cause)
                    && oldSmell.ResponsibleClasses.Equals(newSmell.ResponsibleClasses))
                    {
                        return oldSmell;
                    }
                }
                return null;
            }else if (newSmell.SmellType.Equals(SmellType.Design)) {
                foreach (SmellItem oldSmell in oldSmells.Where(x => x.SmellType.Equals(newSmell.SmellType)))
                {
                    if (oldSmell.Name.Equals(newSmell.Name) && oldSmell.NamespaceName.Equals(newSmell.NamespaceName) && oldSmell.ClassName.Equals(newSmell.ClassName)
                    && oldSmell.Cause.Equals(newSmell.Cause))
                    {
                        return oldSmell;
                    }
                }
                return null;
            }else if (newSmell.SmellType.Equals(SmellType.Impl))
            {
                foreach (SmellItem oldSmell in oldSmells.Where(x => x.SmellType.Equals(newSmell.SmellType)))
                {
                    if (oldSmell.Name.Equals(newSmell.Name) && oldSmell.NamespaceName.Equals(newSmell.NamespaceName)
                    && oldSmell.ClassName.Equals(newSmell.ClassName) && oldSmell.MethodName.Equals(newSmell.MethodName)
                    && oldSmell.Description.Equals(newSmell.Description))
                    {
                        return oldSmell;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Flattens the project's analysis into SmellItems in arch, design, impl order, each with a
        /// fresh GUID and Identified status.
        /// </summary>
        private List<SmellItem> GetSmells(AnalyzedProject prj)
        {
            List<SmellItem> list = new List<SmellItem>();

            list.AddRange(GetArchSmells(prj));
            list.AddRange(GetDesignSmells(prj));
            list.AddRange(GetImplSmells(prj));
            return list;
        }

        /// <summary>
        /// Commas separate the fields of a stored line, so class names get ';' in place of commas,
        /// parameter lists and descriptions get an apostrophe, and line breaks become spaces so one
        /// smell stays on one line. These are the same replacements SaveImplSmells applies, so the
        /// fields compare equal to ones read back from a file.
        /// </summary>
        private IEnumerable<SmellItem> GetImplSmells(AnalyzedProject prj)
        {
            List<SmellItem> list = new List<SmellItem>();
            foreach (Wellarex.BE.ImplSmellsNS.ImplSmellItem item in prj.GetImplSmellList())
            {
                SmellItem smellItem = new SmellItem(SmellType.Impl);
                smellItem.GUID = Guid.NewGuid().ToString();
                smellItem.Name = item.SmellName;
                smellItem.NamespaceName = item.NamespaceName;
                smellItem.ClassName = item.ClassName.Replace(",", ";");
                smellItem.FilePath = item.FileName;
                smellItem.MethodName = item.MethodName;
                smellItem.MethodParamListStr = item.MethodParameterListStr.Replace(",", "'");
                smellItem.ProjectName = prj.ProjectName;
                smellItem.Description = item.Description.Replace("\n", " ").Replace(",", "'").Replace("\r", " ");
                smellItem.Status = SmellStatus.Identified;
                list.Add(smellItem);
            }
            return list;
        }

        /// <summary>
        /// Changes the item in memory and reports the old and new status at once. The file is only
        /// rewritten when UpdateAnalysisResults is later called with a list containing this item.
        /// </summary>
        public void UpdateSmellStatus(SmellItem smellItem, SmellStatus newStatus, string solutionName)
        {
            if (!_dirtyProjects.Contains(smellItem.ProjectName))
            {
                _dirtyProjects.Add(smellItem.ProjectName);
            }

            // Captured before the assignment so the report carries the previous value.
            var oldStatus = smellItem.Status;
            smellItem.Status = newStatus;
            SpoolerUtils.ReportSmellStatusChange(TelemetryUtils.getProjectId(solutionName), smellItem.GUID, smellItem.Name, smellItem.Cause, oldStatus.ToString(),
                newStatus.ToString(),TelemetrySource.ToString());
        }

        /// <summary>
        /// Rewrites one file per dirty project from the smells in smellList whose ProjectName
        /// matches. Each file is first written to temp.dat in the same folder and then moved over
        /// the old one, so the old file is deleted only after the new content has been written.
        /// </summary>
        public void UpdateAnalysisResults(List<SmellItem> smellList, string solutionName, string folderPath = "")
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                folderPath = TelemetryUtils.getProjectFolderPath(solutionName);
            }
            foreach (string prj in _dirtyProjects)
            {
                var prjSmells = smellList.Where(x => x.ProjectName.Equals(prj)).ToList();
                try
                {
                    // One temp name is shared by every project in the loop, so any leftover copy
                    // is removed before each write.
                    string tempFilePath = Path.Combine(folderPath, "temp.dat");
                    if (File.Exists(tempFilePath))
                    {
                        File.Delete(tempFilePath);
                    }
                    CreateAnalysisInfo(prjSmells, tempFilePath);
                    string filePath = Path.Combine(folderPath, prj + ".dat");
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    File.Move(tempFilePath, filePath);
                }catch(IOException e)
                {
                    Logger.getInstance().log("Exception occurred while updating the analysis information." + e.Message);
                }
                catch (Exception e)
                {
                    Logger.getInstance().log("Exception occurred while updating the analysis information." + e.Message);
                }
            }
            // Cleared even for projects whose write failed and was only logged, so they are not
            // retried on the next call.
            _dirtyProjects.Clear();
        }

        /// <summary>
        /// Writes already-built SmellItems, grouped arch, design, impl, through one DES encryptor
        /// whose key and IV are both the ASCII bytes of Key. Closing the CryptoStream writes the
        /// final padded block and also closes the file stream beneath it.
        /// </summary>
        private void CreateAnalysisInfo(List<SmellItem> smellItems, string filePath) {
            FileStream outputfileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            DESCryptoServiceProvider desCryptoService = new DESCryptoServiceProvider();
            desCryptoService.Key = System.Text.Encoding.ASCII.GetBytes(Key);
            desCryptoService.IV = System.Text.Encoding.ASCII.GetBytes(Key);

            CryptoStream writer = new CryptoStream(outputfileStream, desCryptoService.CreateEncryptor(), CryptoStreamMode.Write);
            SaveArchSmellItems(smellItems.Where(x => x.SmellType.Equals(SmellType.Arch)).ToList(), writer, filePath);
            SaveDesignSmellItems(smellItems.Where(x => x.SmellType.Equals(SmellType.Design)).ToList(), writer, filePath);
            SaveImplSmellItems(smellItems.Where(x => x.SmellType.Equals(SmellType.Impl)).ToList(), writer, filePath);
            writer.Close();
            outputfileStream.Close();
        }

        /// <summary>
        /// Design smells from the four category lists become SmellItems. The cause is the cause
        /// description followed by the instances text, with line breaks turned into spaces and
        /// commas into apostrophes, as in SaveDesignSmells.
        /// </summary>
        private IEnumerable<SmellItem> GetDesignSmells(AnalyzedProject prj)
        {
            List<DesignSmellItem> designSmellslist = new List<DesignSmellItem>();
            designSmellslist.AddRange(prj.GetAbstractionSmellList());
            designSmellslist.AddRange(prj.GetEncapsulationSmellList());
            designSmellslist.AddRange(prj.GetModularizationSmellList());
            designSmellslist.AddRange(prj.GetHierarchySmellList());

            List<SmellItem> list = new List<SmellItem>();
            foreach (DesignSmellItem item in designSmellslist)
            {
                SmellItem smellItem = new SmellItem(SmellType.Design);
                smellItem.GUID = Guid.NewGuid().ToString();
                smellItem.Name = item.SmellName;
                smellItem.NamespaceName = item.NamespaceName;
                smellItem.ClassName = item.ClassName.Replace(",", ";");
                // Stored as the text of the type kind; SmellRetriever.GetType turns the stored
                // field back into a kind name.
                smellItem.TypeType = item.Type.GetTypeType().ToString();
                smellItem.FilePath = item.FileName;
                smellItem.ProjectName = prj.ProjectName;
                smellItem.Cause = (SmellConstants.GetSmellCauseDescription(item.Cause) + item.Instances).Replace("\n", " ").Replace("\r", " ").Replace(",", "'");
                smellItem.Status = SmellStatus.Identified;
                list.Add(smellItem);
            }
            return list;
        }

        /// <summary>
        /// Arch items carry no class, file or method. Their cause and responsible classes get the
        /// same escaping SaveArchSmells applies, so merges compare like with like.
        /// </summary>
        private IEnumerable<SmellItem> GetArchSmells(AnalyzedProject prj)
        {
            List<SmellItem> list = new List<SmellItem>();
            foreach (ArchSmellItem item in prj.GetArchitectureSmellList())
            {
                SmellItem smellItem = new SmellItem(SmellType.Arch);
                smellItem.GUID = Guid.NewGuid().ToString();
                smellItem.Name = item.SmellName;
                smellItem.ProjectName = prj.ProjectName;
                smellItem.NamespaceName = item.NamespaceName;
                smellItem.Cause = (ArchSmellConstants.getSmellCauseDescription(item.Cause) + item.Instances).Replace("\n", " ").Replace("\r", " ").Replace(",", "'");
                smellItem.ResponsibleClasses = item.ResponsibleClasses.Replace(",", "'");
                smellItem.Status = SmellStatus.Identified;
                list.Add(smellItem);
            }
            return list;
        }

        /// <summary>
        /// First-save path: serializes straight from the analysis lists through the Save*Smells
        /// writers, so every line gets a new GUID and the Identified status. The field layout here
        /// must stay the same as in the Save*SmellItems writers that later rewrites use.
        /// </summary>
        private void CreateAnalysisInfo(AnalyzedProject prj, string filePath)
        {
            FileStream outputfileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write);
            DESCryptoServiceProvider desCryptoService = new DESCryptoServiceProvider();
            desCryptoService.Key = System.Text.Encoding.ASCII.GetBytes(Key);
            desCryptoService.IV = System.Text.Encoding.ASCII.GetBytes(Key);

            CryptoStream writer = new CryptoStream(outputfileStream, desCryptoService.CreateEncryptor(), CryptoStreamMode.Write);
            SaveArchSmells(prj.GetArchitectureSmellList(), writer, filePath, prj.ProjectName);
            List<DesignSmellItem> designSmellslist = GetDesignSmellsList(prj);
            SaveDesignSmells(designSmellslist, writer, filePath, prj.ProjectName);
            SaveImplSmells(prj.GetImplSmellList(), writer, filePath, prj.ProjectName);
            writer.Close();
            outputfileStream.Close();
        }

        /// <summary>
        /// Same category order as GetDesignSmells, so both paths list design smells alike.
        /// </summary>
        List<DesignSmellItem> GetDesignSmellsList(AnalyzedProject prj)
        {
            List<DesignSmellItem> designSmellslist = new List<DesignSmellItem>();
            designSmellslist.AddRange(prj.GetAbstractionSmellList());
            designSmellslist.AddRange(prj.GetEncapsulationSmellList());
            designSmellslist.AddRange(prj.GetModularizationSmellList());
            designSmellslist.AddRange(prj.GetHierarchySmellList());
            return designSmellslist;
        }

        /// <summary>
        /// Arch line, seven fields: GUID, name, project, namespace, cause, responsible classes,
        /// status; SmellRetriever reads them back by position. A failing write is logged and the
        /// remaining arch smells are skipped, but CreateAnalysisInfo still goes on to the design
        /// and impl smells.
        /// </summary>
        private void SaveArchSmells(List<ArchSmellItem> smells, CryptoStream writer, string filePath, string projName)
        {
            try
            {
                foreach (ArchSmellItem smell in smells)
                {
                    string toWrite = Guid.NewGuid().ToString() + "," + smell.SmellName + "," + projName + "," + smell.NamespaceName + ","
                                + (ArchSmellConstants.getSmellCauseDescription(smell.Cause) + smell.Instances).Replace("\n", " ").Replace("\r", " ").Replace(",", "'")
                                + "," + smell.ResponsibleClasses.Replace(",", "'") + "," + SmellStatus.Identified.ToString() + "\n";
                    Byte[] strToByte = Encoding.ASCII.GetBytes(toWrite);
                    writer.Write(strToByte, 0, strToByte.Length);
                }
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
        }

        /// <summary>
        /// Design line, nine fields: GUID, name, project, namespace, class, type kind, file, cause,
        /// status.
        /// </summary>
        private void SaveDesignSmells(List<DesignSmellItem> smells, CryptoStream writer, string filePath, string projName)
        {
            try
            {
                foreach (DesignSmellItem smell in smells)
                {
                    string toWrite = Guid.NewGuid().ToString() + "," + smell.SmellName + "," + projName + "," + smell.NamespaceName + "," + smell.ClassName.Replace(",", ";") + "," + smell.Type.GetTypeType().ToString() + "," + smell.FileName + ","
                    + (SmellConstants.GetSmellCauseDescription(smell.Cause) + smell.Instances).Replace("\n", " ").Replace("\r", " ").Replace(",", "'")
                    + "," + SmellStatus.Identified.ToString() + "\n";
                    Byte[] strToByte = Encoding.ASCII.GetBytes(toWrite);
                    writer.Write(strToByte, 0, strToByte.Length);
                }
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
        }

        /// <summary>
        /// Impl line, ten fields: GUID, name, project, namespace, class, file, method, parameter
        /// list, description, status.
        /// </summary>
        private void SaveImplSmells(List<Wellarex.BE.ImplSmellsNS.ImplSmellItem> smells, CryptoStream writer, string filePath, string projName)
        {
            try
            {
                foreach (Wellarex.BE.ImplSmellsNS.ImplSmellItem smell in smells)
                {
                    string toWrite = Guid.NewGuid().ToString() + "," + smell.SmellName + "," + projName + "," + smell.NamespaceName + "," + smell.ClassName.Replace(",", ";") + "," + smell.FileName + "," + smell.MethodName + "," + smell.MethodParameterListStr.Replace(",", "'")
                    + "," + smell.Description.Replace("\n", " ").Replace(",", "'").Replace("\r", " ") + "," + SmellStatus.Identified.ToString() + "\n";
                    Byte[] strToByte = Encoding.ASCII.GetBytes(toWrite);
                    writer.Write(strToByte, 0, strToByte.Length);
                }
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
        }

        /// <summary>
        /// Marks a project dirty when the items at the same index in the two lists have different
        /// statuses, so both lists are expected to hold the same items in the same order. A size
        /// mismatch is only logged.
        /// </summary>
        internal void SetDirtyProjects(List<SmellItem> smellsListOriginal, List<SmellItem> smellsList)
        {
            if (smellsList.Count != smellsListOriginal.Count)
            {
                Logger.getInstance().log("Smell list size is not equal");
            }
            for(int i = 0; i < smellsList.Count; i++)
            {
                if (!smellsList[i].Status.Equals(smellsListOriginal[i].Status) && !_dirtyProjects.Contains(smellsList[i].ProjectName))
                {
                    _dirtyProjects.Add(smellsList[i].ProjectName);
                }
            }
        }

        /// <summary>
        /// Rewrite counterpart of SaveArchSmells with the same seven-field layout, but it keeps
        /// each item's GUID and status. Cause and responsible classes are written as held, since
        /// they were escaped when the item was built or read back.
        /// </summary>
        private void SaveArchSmellItems(List<SmellItem> smells, CryptoStream writer, string filePath)
        {
            try
            {
                foreach (SmellItem smell in smells)
                {
                    string toWrite = smell.GUID + "," + smell.Name + "," + smell.ProjectName + "," + smell.NamespaceName + ","
                                + smell.Cause + "," + smell.ResponsibleClasses + "," + smell.Status.ToString() + "\n";
                    Byte[] strToByte = Encoding.ASCII.GetBytes(toWrite);
                    writer.Write(strToByte, 0, strToByte.Length);
                }
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
        }
        /// <summary>
        /// Same nine-field layout as SaveDesignSmells, keeping each item's GUID and status.
        /// </summary>
        private void SaveDesignSmellItems(List<SmellItem> smells, CryptoStream writer, string filePath)
        {
            try
            {
                foreach (SmellItem smell in smells)
                {
                    string toWrite = smell.GUID + "," + smell.Name + "," + smell.ProjectName + "," + smell.NamespaceName + "," + smell.ClassName + ","
                    + smell.TypeType + "," + smell.FilePath + "," + smell.Cause
                    + "," + smell.Status.ToString() + "\n";
                    Byte[] strToByte = Encoding.ASCII.GetBytes(toWrite);
                    writer.Write(strToByte, 0, strToByte.Length);
                }
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
        }
        /// <summary>
        /// Same ten-field layout as SaveImplSmells. The parameter list is escaped again because
        /// SmellRetriever turns its apostrophes back into commas on reading.
        /// </summary>
        private void SaveImplSmellItems(List<SmellItem> smells, CryptoStream writer, string filePath)
        {
            try
            {
                foreach (SmellItem smell in smells)
                {
                    string toWrite = smell.GUID + "," + smell.Name + "," + smell.ProjectName + "," + smell.NamespaceName + "," + smell.ClassName + "," + smell.FilePath + "," + smell.MethodName + "," + smell.MethodParamListStr.Replace(",", "'")
                    + "," + smell.Description + "," + smell.Status.ToString() + "\n";
                    Byte[] strToByte = Encoding.ASCII.GetBytes(toWrite);
                    writer.Write(strToByte, 0, strToByte.Length);
                }
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not write the analyzed results to a file: " + filePath + ". " + e.Message);
            }
        }

        /// <summary>
        /// With no project name, every file in the folder is decrypted and parsed, so all projects'
        /// smells come back in one list. With a name, only that project's .dat file is read, and a
        /// missing file gives an empty list.
        /// </summary>
        public List<SmellItem> RetrieveAnalysisResults(string solutionName, string projectName = "", string folderPath = "")
        {
            List<SmellItem> list = new List<SmellItem>();
            if (string.IsNullOrEmpty(folderPath))
            {
                folderPath = TelemetryUtils.getProjectFolderPath(solutionName);
            }
            if (string.IsNullOrEmpty(projectName))
            {
                foreach (string file in Directory.EnumerateFiles(folderPath))
                {
                    string filePath = Path.Combine(folderPath, file);
                    list.AddRange(RetrieveAnalysisResults(filePath));
                }
            }
            else
            {
                string filePath = Path.Combine(folderPath, projectName + ".dat");
                list.AddRange(RetrieveAnalysisResults(filePath));
            }
                return list;
        }

        /// <summary>
        /// Reads the whole file through a DES decryptor set up with the same key and IV as the
        /// writers, then hands the text to SmellRetriever. An empty path, a missing file or an
        /// error while reading or decrypting yields an empty list; errors are logged, not thrown.
        /// </summary>
        private List<SmellItem> RetrieveAnalysisResults(string filePath)
        {
            List<SmellItem> list = new List<SmellItem>();
            try
            {
                if (string.IsNullOrEmpty(filePath))
                {
                    return new List<SmellItem>();
                }

                if (!File.Exists(filePath))
                {
                    return new List<SmellItem>();
                }
                FileStream fStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                DESCryptoServiceProvider desCryptoService = new DESCryptoServiceProvider();
                desCryptoService.Key = System.Text.Encoding.ASCII.GetBytes(Key);
                desCryptoService.IV = System.Text.Encoding.ASCII.GetBytes(Key);

                StreamReader reader = new StreamReader(new CryptoStream(fStream, desCryptoService.CreateDecryptor(), CryptoStreamMode.Read));
                string smells = reader.ReadToEnd();
                SmellRetriever retriever = new SmellRetriever();
                list.AddRange(retriever.RetrieveStoredSmells(smells));
                reader.Close();
                fStream.Close();
            }
            catch (IOException e)
            {
                Logger.getInstance().log("Could not read the analyzed results from a file. " + e.Message);
            }
            catch (Exception e)
            {
                Logger.getInstance().log("Could not read the analyzed results from a file. " + e.Message);
            }
            return list;
        }
        /// <summary>
        /// Project names whose files need rewriting; every add to it is guarded by Contains, so it
        /// holds no duplicates.
        /// </summary>
        private List<string> _dirtyProjects;
        /// <summary>
        /// Used as both DES key and IV by every reader and writer here, so changing it stops
        /// existing files from decrypting to their content.
        /// </summary>
        private const string Key = "CHANGEME";
    }
}
