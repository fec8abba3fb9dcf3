/*
 * Holds one serial-number record for data binding and tracks whether it has been edited. Most
 * setters ignore an equal value; otherwise they store it, raise PropertyChanged and set Changed.
 * The string setters store their first value silently while the field is still null, with no event
 * and no change to Changed. The DateTime and Count setters have no such case, so their first
 * non-default value does set Changed. Clone copies fields directly, CopyTo writes through the
 * setters so the target records differences, and IsSame compares field by field.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.ComponentModel;
using System.Linq;

namespace ActivationDB
{
    public class SerialNumber : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only ever set to true inside this class; the public setter is the way to reset it.
        /// </summary>
        private bool changed = false;
        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        private long id;
        public long ID
        {
            get { return id; }
            // Unlike the other properties, ID raises no event and leaves Changed alone.
            set
            {
                id = value;
            }
        }

        private string sn;
        public string SN
        {
            get { return sn; }
            set
            {
                // While sn is still null, the value is stored with no event and no Changed. After
                // that, only a different value notifies and marks the record changed. Assigning
                // null later takes the second path and marks Changed, and the next assignment
                // after that is silent again.
                if (SN == null) sn = value;
                else
                {
                    if (SN != value)
                    {
                        sn = value;
                        OnPropertyChanged("SN");
                        Changed = true;
                    }
                }
            }
        }

        DateTime createDate;
        public DateTime CreatedDate
        {
            get { return createDate; }
            set
            {
                // DateTime properties have no first-value exception. Moving from default(DateTime)
                // to any other date already raises the event and sets Changed.
                if (CreatedDate != value)
                {
                    createDate = value;
                    OnPropertyChanged("CreatedDate");
                    Changed = true;
                }
            }
        }

        DateTime activatedDate;
        public DateTime ActivatedDate
        {
            get { return activatedDate; }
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

        DateTime modifiedDate;
        public DateTime ModifiedDate
        {
            get { return modifiedDate; }
            set
            {
                if (ModifiedDate != value)
                {
                    modifiedDate = value;
                    OnPropertyChanged("ModifiedDate");
                    Changed = true;
                }
            }
        }

        string modelID;
        public string ModelID
        {
            get { return modelID; }
            set
            {
                if (ModelID == null) modelID = value;
                else
                {
                    if (ModelID != value)
                    {
                        modelID = value;
                        OnPropertyChanged("ModelID");
                        Changed = true;
                    }
                }
            }
        }

        string modelName;
        public string ModelName
        {
            get { return modelName; }
            set
            {
                if (ModelName == null) modelName = value;
                else
                {
                    if (ModelName != value)
                    {
                        modelName = value;
                        OnPropertyChanged("ModelName");
                        Changed = true;
                    }
                }
            }
        }

        string status;
        public string Status
        {
            get { return status; }
            set
            {
                if (Status == null) status = value;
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

        string type;
        public string Type
        {
            get { return type; }
            set
            {
                if (Type == null) type = value;
                else
                {
                    if (Type != value)
                    {
                        type = value;
                        OnPropertyChanged("Type");
                        Changed = true;
                    }
                }
            }
        }

        int count;
        public int Count
        {
            get { return count; }
            set
            {
                // As with the dates, going from 0 to any other number counts as a change.
                if (Count != value)
                {
                    count = value;
                    OnPropertyChanged("Count");
                    Changed = true;
                }
            }
        }

        string description;
        public string Description
        {
            get { return description; }
            set
            {
                if (Description == null) description = value;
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
        /// Raises PropertyChanged for a fixed list of names so bound views re-read them; it does
        /// not touch Changed.
        /// </summary>
        public void NotifyAllValues()
        {
            OnPropertyChanged("ID");
            OnPropertyChanged("SerialNumber");
            OnPropertyChanged("CreatedDate");
            OnPropertyChanged("Model");
            OnPropertyChanged("Status");
            OnPropertyChanged("Type");
            OnPropertyChanged("Count");
            OnPropertyChanged("Description");
        }

        /// <summary>
        /// Copies the backing fields directly, bypassing the setters. The copy therefore raises no
        /// events, and its Changed stays false whatever this instance's Changed is.
        /// </summary>
        public object Clone()
        {
            SerialNumber clonedItem = new SerialNumber();
            clonedItem.id = this.id;
            clonedItem.sn = this.sn;
            clonedItem.createDate = this.createDate;
            clonedItem.activatedDate = this.activatedDate;
            clonedItem.modifiedDate = this.modifiedDate;
            clonedItem.modelID = this.modelID;
            clonedItem.modelName = this.modelName;
            clonedItem.status = this.status;
            clonedItem.type = this.type;
            clonedItem.count = this.count;
            clonedItem.description = this.description;

            return clonedItem;
        }

        /// <summary>
        /// Writes each value through the target's setters. The target raises PropertyChanged and
        /// sets Changed for each field that differs, except string fields still null in the target,
        /// which are filled silently. Returns the target itself.
        /// </summary>
        public object CopyTo(SerialNumber clonedItem)
        {
            clonedItem.ID = this.ID;
            clonedItem.SN = this.SN;
            clonedItem.CreatedDate = this.CreatedDate;
            clonedItem.ActivatedDate = this.ActivatedDate;
            clonedItem.ModifiedDate = this.ModifiedDate;
            clonedItem.ModelID = this.ModelID;
            clonedItem.ModelName = this.ModelName;
            clonedItem.Status = this.Status;
            clonedItem.Type = this.Type;
            clonedItem.Count = this.Count;
            clonedItem.Description = this.Description;

            return clonedItem;
        }

        /// <summary>
        /// Field-by-field equality. A null argument gives false and the same reference gives true.
        /// Changed is not compared, and strings are compared by value with ==.
        /// </summary>
        public bool IsSame(SerialNumber other)
        {
            if (other == null)
                return false;
            if (other == this) return true;

            if (other.id != this.id) return false;
            if (other.sn != this.sn) return false;
            if (other.createDate != this.createDate) return false;
            if (other.activatedDate != this.activatedDate) return false;
            if (other.modifiedDate != this.modifiedDate) return false;
            if (other.modelID != this.modelID) return false;
            if (other.modelName != this.modelName) return false;
            if (other.status != this.status) return false;
            if (other.type != this.type) return false;
            if (other.Count != this.Count) return false;
            if (other.description != this.description) return false;

            return true;
        }
    }
} // namespace ActivationDB
