/*
 * Holds the details of one detected smell as plain strings, plus its category and its current
 * handling state. Only Status raises a change notification, so bound views see updates to it and
 * nothing else. The other properties have internal setters and are filled in after construction.
 * Clone builds a separate instance with the same values.
 */
using System;
using System.ComponentModel;
using Wellarex.ActionHub;

namespace Wellarex.ActionHub.Persistence
{
    public class SmellItem : INotifyPropertyChanged, ICloneable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets every string except GUID to empty so consumers can read them without null checks,
        /// and starts the item as Identified.
        /// </summary>
        public SmellItem(SmellType type)
        {
            SmellType = type;
            Name = "";
            ProjectName = "";
            NamespaceName = "";
            Cause = "";
            ResponsibleClasses = "";
            ClassName = "";
            FilePath = "";
            MethodName = "";
            Description = "";
            TypeType = "";
            Status = SmellStatus.Identified;
            MethodParamListStr = "";
        }

        /// <summary>
        /// GUID is not set by the constructor, so it stays null until assigned.
        /// </summary>
        public string GUID { get; internal set; }
        public string Name { get; internal set; }
        public string ProjectName { get; internal set; }
        public string NamespaceName { get; internal set; }
        public string Cause { get; internal set; }
        public string ResponsibleClasses { get; internal set; }
        public string ClassName { get; internal set; }
        public string FilePath { get; internal set; }
        public string MethodName { get; internal set; }
        public string Description { get; internal set; }
        public String TypeType { get; internal set; }
        private SmellStatus _status;
        public SmellStatus Status
        {
            get { return _status; }
            // The event fires on every assignment, even when the value is unchanged.
            set { _status = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status))); }
        }
        public SmellType SmellType { get; internal set; }
        public string MethodParamListStr { get; internal set; }

        public object Clone()
        {
            // Subscribers to PropertyChanged are not copied. Setting Status here raises the event
            // only on the new instance, which has no handlers yet.
            return new SmellItem(SmellType)
            {
                GUID = GUID,
                Name = Name,
                ProjectName = ProjectName,
                NamespaceName = NamespaceName,
                Cause = Cause,
                ResponsibleClasses = ResponsibleClasses,
                ClassName = ClassName,
                FilePath = FilePath,
                MethodName = MethodName,
                Description = Description,
                TypeType = TypeType,
                Status = Status,
                MethodParamListStr = MethodParamListStr,
            };
        }
    }
}
