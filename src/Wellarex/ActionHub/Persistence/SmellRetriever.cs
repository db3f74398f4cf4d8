/*
 * Parses the decrypted text of a smell file back into SmellItems, one per newline-separated line.
 * Each line is split on commas and tried as an arch, then a design, then an impl record. A record
 * is accepted when it has at least the field count of its layout and a name field the parser
 * recognises; lines that fit none are skipped.
 */
using System;
using System.Collections.Generic;

namespace Wellarex.ActionHub.Persistence
{
    class SmellRetriever
    {
        /// <summary>
        /// Empty input gives an empty list. A trailing newline leaves an empty last piece, which
        /// GetSmellObj drops.
        /// </summary>
        internal List<SmellItem> RetrieveStoredSmells(string data)
        {
            List<SmellItem> list = new List<SmellItem>();
            if (string.IsNullOrEmpty(data))
            {
                return list;
            }
            string[] smellobjs = data.Split('\n');
            foreach (string line in smellobjs)
            {
                SmellItem smellObj = GetSmellObj(line);

                if (smellObj != null)
                {
                    list.Add(smellObj);
                }
            }

            return list;
        }

        /// <summary>
        /// The first parser to accept the line wins, and the name checks keep the three kinds
        /// apart. E.g. a design line has nine fields and passes the arch length check, but its name
        /// is not an arch smell name, so it falls through to GetDesignSmellItem.
        /// </summary>
        private SmellItem GetSmellObj(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }

            SmellItem smell = GetArchSmellItem(line);
            if (smell != null)
            {
                return smell;
            }
            smell = GetDesignSmellItem(line);
            if (smell != null)
            {
                return smell;
            }
            smell = GetImplSmellItem(line);
            if (smell != null)
            {
                return smell;
            }
            return null;
        }

        /// <summary>
        /// Needs at least ten fields and an impl smell name in field 1. Field 7 had its commas
        /// stored as apostrophes, so spaces are removed and apostrophes turned back, e.g. stored
        /// "int a' string b" becomes "inta,stringb".
        /// </summary>
        private SmellItem GetImplSmellItem(string line)
        {
            string[] smellDetails = line.Split(',');
            if (smellDetails.Length < 10)
            {
                return null;
            }
            if (smellDetails[1].Equals(LONG_MTD) || smellDetails[1].Equals(COMP_MTD) || smellDetails[1].Equals(LONG_PARAM_LIST)
                || smellDetails[1].Equals(LONG_ID) || smellDetails[1].Equals(LONG_STMT) || smellDetails[1].Equals(COMP_COND)
                || smellDetails[1].Equals(VIRTUAL_CALL) || smellDetails[1].Equals(EMTY_CATCH) || smellDetails[1].Equals(MAGIC_NO)
                || smellDetails[1].Equals(DUP_CODE) || smellDetails[1].Equals(MIS_DEF))
            {
                SmellItem smell = new SmellItem(SmellType.Impl);
                smell.GUID = smellDetails[0];
                smell.Name = smellDetails[1];
                smell.ProjectName = smellDetails[2];
                smell.NamespaceName = smellDetails[3];
                smell.ClassName = smellDetails[4];
                smell.FilePath = smellDetails[5];
                smell.MethodName = smellDetails[6];
                smell.MethodParamListStr = smellDetails[7].Replace(" ", "").Replace("'", ",");
                smell.Description = smellDetails[8];
                smell.Status = GetSmellStatus(smellDetails[9]);
                return smell;
            }
            return null;
        }

        /// <summary>
        /// Maps the status name written by SmellStatus.ToString back to its value; unknown text
        /// falls back to Identified rather than failing.
        /// </summary>
        private SmellStatus GetSmellStatus(string str)
        {
            if (str.Equals(SmellStatus.Identified.ToString()))
            {
                return SmellStatus.Identified;
            }
            else if(str.Equals(SmellStatus.Drop.ToString()))
            {
                return SmellStatus.Drop;
            }
            else if (str.Equals(SmellStatus.Wrong.ToString()))
            {
                return SmellStatus.Wrong;
            }
            else if (str.Equals(SmellStatus.Refactor.ToString()))
            {
                return SmellStatus.Refactor;
            }
            else if (str.Equals(SmellStatus.Refactored.ToString()))
            {
                return SmellStatus.Refactored;
            }
            return SmellStatus.Identified;
        }

        /// <summary>
        /// Design records are recognised loosely: after a minimum of nine fields, any name
        /// containing one of the four category words is accepted.
        /// </summary>
        private SmellItem GetDesignSmellItem(string line)
        {
            string[] smellDetails = line.Split(',');
            if (smellDetails.Length < 9)
            {
                return null;
            }
            if (smellDetails[1].Contains("Abstraction") || smellDetails[1].Contains("Encapsulation")
                || smellDetails[1].Contains("Modularization") || smellDetails[1].Contains("Hierarchy"))
            {
                SmellItem smell = new SmellItem(SmellType.Design);
                smell.GUID = smellDetails[0];
                smell.Name = smellDetails[1];
                smell.ProjectName = smellDetails[2];
                smell.NamespaceName = smellDetails[3];
                smell.ClassName = smellDetails[4];
                smell.TypeType = GetType(smellDetails[5]);
                smell.FilePath = smellDetails[6];
                smell.Cause = smellDetails[7];
                smell.Status = GetSmellStatus(smellDetails[8]);
                return smell;
            }
            return null;
        }

        /// <summary>
        /// Turns the stored type field into a kind name: "0", "1" and "2" give class, interface and
        /// enum, an empty field gives null, and any other text gives class.
        /// </summary>
        private string GetType(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            if (str.Equals("0"))
            {
                return "class";
            }
            else if(str.Equals("1"))
            {
                return "interface";
            }
            else if (str.Equals("2"))
            {
                return "enum";
            }
            return "class";
        }

        /// <summary>
        /// Needs at least seven fields and one of the seven arch smell names in field 1; fields
        /// past the seventh are ignored.
        /// </summary>
        private SmellItem GetArchSmellItem(string line)
        {
            string[] smellDetails = line.Split(',');
            if (smellDetails.Length < 7)
            {
                return null;
            }
            if (smellDetails[1].Equals(A_AMB_INT) || smellDetails[1].Equals(A_CYC_MOD) || smellDetails[1].Equals(A_DEN_STR)
                                || smellDetails[1].Equals(A_FEA_CON) || smellDetails[1].Equals(A_GOD_COM) || smellDetails[1].Equals(A_SCA_FUN)
                                || smellDetails[1].Equals(A_UNS_DEP))
            { 
                SmellItem smell = new SmellItem(SmellType.Arch);
                smell.GUID = smellDetails[0];
                smell.Name = smellDetails[1];
                smell.ProjectName = smellDetails[2];
                smell.NamespaceName = smellDetails[3];
                smell.Cause = smellDetails[4];
                smell.ResponsibleClasses = smellDetails[5];
                smell.Status = GetSmellStatus(smellDetails[6]);
                return smell;
            }
            return null;
        }
        /// <summary>
        /// These must equal the SmellName text written to the files exactly, since arch and impl
        /// records are recognised by equality on field 1.
        /// </summary>
        private const string A_CYC_MOD = "Cyclic Dependency";
        private const string A_UNS_DEP = "Unstable Dependency";
        private const string A_AMB_INT = "Ambiguous Interface";
        private const string A_GOD_COM = "God Component";
        private const string A_FEA_CON = "Feature Concentration";
        private const string A_SCA_FUN = "Scattered Functionality";
        private const string A_DEN_STR = "Dense Structure";

        private const string LONG_MTD = "Long Method";
        private const string COMP_MTD = "Complex Method";
        private const string LONG_PARAM_LIST = "Long Parameter List";
        private const string LONG_ID = "Long Identifier";
        private const string LONG_STMT = "Long Statement";
        private const string COMP_COND = "Complex Conditional";
        private const string VIRTUAL_CALL = "Virtual Method Call from Constructor";
        private const string EMTY_CATCH = "Empty Catch Block";
        private const string MAGIC_NO = "Magic Number";
        private const string DUP_CODE = "Duplicate Code";
        private const string MIS_DEF = "Missing Default";
    }
}
