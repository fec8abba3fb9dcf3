/*
 * Holds one activation history record (serial number, hardware identifiers, version, status,
 * remaining count, dates and description) and reports edits to data-bound listeners through
 * INotifyPropertyChanged. Property setters raise PropertyChanged and set Changed only for real
 * edits, so a record filled in for the first time does not look edited. Clone copies backing
 * fields with no events. CopyTo pushes values through another record's setters, so that record
 * notifies and marks itself. IsSame compares every stored value except Changed.
 */
using System;
using System.ComponentModel;

namespace ActivationDB
{
    public class ActivateRecordHistory : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check is needed because an event with no subscribers is null, and invoking it
        /// would throw; the name passed must match a property name for bound views to refresh it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Every setter that notifies sets this to true, but nothing in this class sets it back to
        /// false, so clearing it is left to callers through the public setter.
        /// </summary>
        private bool changed = false;
        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        private long id;
        /// <summary>
        /// Unlike the other properties, ID neither raises PropertyChanged nor sets Changed, so
        /// assigning a new ID does not mark the record as edited.
        /// </summary>
        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        private string serialNumber;
        public string SerialNumber
        {
            get { return serialNumber; }
            // While the stored string is null, the value is taken silently, which lets a new
            // record be populated without looking edited. After that, only a different value
            // notifies and sets Changed. Example: on a new record, "A" is stored quietly, "A"
            // again does nothing, and "B" raises SerialNumber and sets Changed. Every string
            // property below follows the same rule.
            set
            {
                if (SerialNumber == null)
                    serialNumber = value;
                else
                {
                    // String inequality compares content. Assigning null over a non-null value
                    // counts as a change and notifies, and it leaves the field null, so the next
                    // assignment is again accepted silently.
                    if (SerialNumber != value)
                    {
                        serialNumber = value;
                        OnPropertyChanged("SerialNumber");
                        Changed = true;
                    }
                }
            }
        }

        private string processorID;
        public string ProcessorID
        {
            get { return processorID; }
            set
            {
                if (ProcessorID == null)
                    processorID = value;
                else
                {
                    if (ProcessorID != value)
                    {
                        processorID = value;
                        OnPropertyChanged("ProcessorID");
                        Changed = true;
                    }
                }
            }
        }

        private string baseboardSN;
        public string BaseboardSN
        {
            get { return baseboardSN; }
            set
            {
                if (BaseboardSN == null)
                    baseboardSN = value;
                else
                {
                    if (BaseboardSN != value)
                    {
                        baseboardSN = value;
                        OnPropertyChanged("BaseboardSN");
                        Changed = true;
                    }
                }
            }
        }
        private string macAddr;
        public string MacAddr
        {
            get { return macAddr; }
            set
            {
                if (MacAddr == null)
                    macAddr = value;
                else
                {
                    if (MacAddr != value)
                    {
                        macAddr = value;
                        OnPropertyChanged("MacAddr");
                        Changed = true;
                    }
                }
            }
        }

        private string version;
        public string Version
        {
            get { return version; }
            set
            {
                if (Version == null)
                    version = value;
                else
                {
                    if (Version != value)
                    {
                        version = value;
                        OnPropertyChanged("Version");
                        Changed = true;
                    }
                }
            }
        }

        private string status;
        public string Status
        {
            get { return status; }
            set
            {
                if (Status == null)
                    status = value;
                else
                {
                    if (Status != value)
                    {
                        status = value;
                        OnPropertyChanged("Status");
                        Changed = true;
                    }
                }
            }
        }

        private int remainCount;
        public int RemainCount
        {
            get { return remainCount; }
            // Value types have no null first state, so even the first assignment notifies when it
            // differs from the default. A new record given RemainCount = 5 raises RemainCount and
            // sets Changed, while assigning 0 does nothing.
            set
            {
                if (RemainCount != value)
                {
                    remainCount = value;
                    OnPropertyChanged("RemainCount");
                    Changed = true;
                }
            }
        }

        private DateTime activatedDate;
        public DateTime ActivatedDate
        {
            get { return activatedDate; }
            // This follows the same rule as RemainCount: on a new record, any value other than
            // DateTime.MinValue notifies and sets Changed on its first assignment.
            set
            {
                if (ActivatedDate != value)
                {
                    activatedDate = value;
                    OnPropertyChanged("ActivatedDate");
                    Changed = true;
                }
            }
        }

        private DateTime addedDate;
        public DateTime AddedDate
        {
            get { return addedDate; }
            set
            {
                if (AddedDate != value)
                {
                    addedDate = value;
                    OnPropertyChanged("AddedDate");
                    Changed = true;
                }
            }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set
            {
                if (Description == null)
                    description = value;
                else
                {
                    if (Description != value)
                    {
                        description = value;
                        OnPropertyChanged("Description");
                        Changed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for all eleven properties whether or not anything changed, which
        /// lets bound views pick up values written straight to the fields, as Clone does. Changed
        /// is left untouched.
        /// </summary>
        public void NotifyAllValues()
        {
            OnPropertyChanged("ID");
            OnPropertyChanged("SerialNumber");
            OnPropertyChanged("ProcessorID");
            OnPropertyChanged("BaseboardSN");
            OnPropertyChanged("MacAddr");
            OnPropertyChanged("Version");
            OnPropertyChanged("Status");
            OnPropertyChanged("RemainCount");
            OnPropertyChanged("ActivatedDate");
            OnPropertyChanged("AddedDate");
            OnPropertyChanged("Description");
        }

        public object Clone()
        {
            // Writing backing fields bypasses the setters, so the copy raises no events and its
            // Changed stays false even when the source's is true. The result is IsSame-equal to
            // the source.
            ActivateRecordHistory clonedItem = new ActivateRecordHistory();
            
			clonedItem.id = this.id;
			clonedItem.serialNumber = this.serialNumber;
			clonedItem.processorID = this.processorID;
			clonedItem.baseboardSN = this.baseboardSN;
			clonedItem.macAddr = this.macAddr;
			clonedItem.version = this.version;
			clonedItem.status = this.status;
			clonedItem.remainCount = this.remainCount;
			clonedItem.activatedDate = this.activatedDate;
			clonedItem.addedDate = this.addedDate;
			clonedItem.description = this.description;

            return clonedItem;
        }

        public object CopyTo(ActivateRecordHistory clonedItem)
        {
            // Assigns through the target's setters, so the null-first rule applies to it. Its null
            // string fields are filled silently, differing values raise events and set Changed,
            // and its own Changed is never cleared or copied. A null target throws
            // NullReferenceException, and the target itself is returned.
            clonedItem.ID = this.ID;
            clonedItem.SerialNumber = this.SerialNumber;
            clonedItem.ProcessorID = this.ProcessorID;
            clonedItem.BaseboardSN = this.BaseboardSN;
            clonedItem.MacAddr = this.MacAddr;
            clonedItem.Version = this.Version;
            clonedItem.Status = this.Status;
            clonedItem.RemainCount = this.RemainCount;
            clonedItem.ActivatedDate = this.ActivatedDate;
            clonedItem.AddedDate = this.AddedDate;
            clonedItem.Description = this.Description;

            return clonedItem;
        }

        public bool IsSame(ActivateRecordHistory other)
        {
            // Checks for null, then reference identity, then compares fields in declaration order
            // and stops at the first difference. Strings compare by content and DateTimes by
            // ticks, ignoring Kind. Changed is not compared, so an edited record and its unedited
            // clone still count as the same.
            if (other == null)
                return false;
            else if (other == this)
                return true;
            else if (other.id != this.id)
                return false;
			else if(other.serialNumber != this.serialNumber)
				return false;
			else if(other.processorID != this.processorID)
				return false;
			else if(other.baseboardSN != this.baseboardSN)
				return false;
			else if(other.macAddr != this.macAddr)
				return false;
			else if(other.version != this.version)
				return false;
			else if(other.status != this.status)
				return false;
			else if(other.remainCount != this.remainCount)
				return false;
			else if(other.activatedDate != this.activatedDate)
				return false;
			else if(other.addedDate != this.addedDate)
				return false;
			else if(other.description != this.description)
				return false;

            return true;
        }
    }
}
