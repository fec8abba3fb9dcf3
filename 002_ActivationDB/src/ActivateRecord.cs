/*
 * Holds one activation row in memory: hardware identifiers, the activation code and its dates,
 * owner and store contact details, and the last-modification audit fields. Each field sits behind
 * a property that raises PropertyChanged for data binding and sets the Changed flag when its value
 * really changes. An assignment to a string property while its field is still null is taken
 * silently, so filling a fresh record neither notifies nor marks it changed, while later edits do
 * both. Zip and Email run their DataAnnotations pattern through Validator before accepting an
 * edit. Clone copies the backing fields directly without events, CopyTo pushes values through
 * another record's setters so that record's own rules apply, and IsSame compares every data field
 * except the Changed flag.
 */
using System;
using System.Net.Sockets;
using System.ComponentModel;

namespace ActivationDB
{
    /// <summary>
    /// Implements only INotifyPropertyChanged; Clone and IsSame are plain methods, not overrides of
    /// ICloneable or Equals, so collections and == still compare these records by reference.
    /// </summary>
    public class ActivateRecord : INotifyPropertyChanged
    {
        #region PropertyChanged Event
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name, and is a no-op when nothing is subscribed.
        /// Names are passed as string literals, so renaming a property means updating its literal
        /// in the setter and in NotifyAllValues, or bound views stop refreshing for it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Dirty flag: every notifying setter sets it to true, and nothing inside this class clears
        /// it; it only goes back to false when false is assigned through Changed.
        /// </summary>
        private bool changed = false;

        /// <summary>
        /// Plain get/set: assigning it raises no PropertyChanged, and the setters that flip it do
        /// not announce it either, so a binding to Changed is not refreshed by edits.
        /// </summary>
        public bool Changed
        {
            get { return this.changed; }
            set { this.changed = value; }
        }

        private Int64 id;

        /// <summary>
        /// ID is a plain property: setting it neither raises PropertyChanged nor sets Changed, so a
        /// change of key alone leaves the record clean; NotifyAllValues is the only path that
        /// announces it.
        /// </summary>
        public Int64 ID
        {
            get { return this.id; }
            set { this.id = value; }
        }

        private string serialNumber;

        public string SerialNumber
        {
            get { return this.serialNumber; }
            set
            {
                // While the stored value is null the new value is taken silently, with no event
                // and no Changed flag. Example: on a fresh record SerialNumber = "A1" leaves
                // Changed false; a later SerialNumber = "B2" raises
                // PropertyChanged("SerialNumber") and sets Changed; assigning "B2" again does
                // nothing because string != compares contents. Assigning null to a filled field
                // counts as an edit and puts the field back on the silent path. Every other string
                // property below follows this same rule.
                if (this.SerialNumber == null) this.serialNumber = value;
                else if (this.SerialNumber != value)
                {
                    this.serialNumber = value;
                    OnPropertyChanged("SerialNumber");
                    this.Changed = true;
                }
            }
        }

        private string snType;

        public string SnType
        {
            get { return this.snType; }
            set
            {
                if (this.SnType == null) this.snType = value;
                else if (this.SnType != value)
                {
                    this.snType = value;
                    OnPropertyChanged("SnType");
                    this.Changed = true;
                }
            }
        }


        private string processorID;

        public string ProcessorID
        {
            get { return this.processorID; }
            set
            {
                if (this.ProcessorID == null) this.processorID = value;
                else if (this.ProcessorID != value)
                {
                    this.processorID = value;
                    OnPropertyChanged("ProcessorID");
                    this.Changed = true;
                }
            }
        }

        private string baseboardSN;

        public string BaseboardSN
        {
            get { return this.baseboardSN; }
            set
            {
                if (this.BaseboardSN == null) this.baseboardSN = value;
                else if (this.BaseboardSN != value)
                {
                    this.baseboardSN = value;
                    OnPropertyChanged("BaseboardSN");
                    this.Changed = true;
                }
            }
        }

        private string macAddr;

        public string MacAddr
        {
            get { return this.macAddr; }
            set
            {
                if (this.MacAddr == null) this.macAddr = value;
                else if (this.MacAddr != value)
                {
                    this.macAddr = value;
                    OnPropertyChanged("MacAddr");
                    this.Changed = true;
                }
            }
        }

        private string version;

        public string Version
        {
            get { return this.version; }
            set
            {
                if (this.Version == null) this.version = value;
                else if (this.Version != value)
                {
                    this.version = value;
                    OnPropertyChanged("Version");
                    this.Changed = true;
                }
            }
        }

        private string activateCode;

        public string ActivateCode
        {
            get { return this.activateCode; }
            set
            {
                if (this.ActivateCode == null) this.activateCode = value;
                else if (this.ActivateCode != value)
                {
                    this.activateCode = value;
                    OnPropertyChanged("ActivateCode");
                    this.Changed = true;
                }
            }
        }

        private DateTime activatedDate;

        public DateTime ActivatedDate
        {
            get { return this.activatedDate; }
            set
            {
                // Date properties have no null stage: the field starts at default(DateTime), so on
                // a fresh record the first assignment of any other value already notifies and sets
                // Changed, unlike the string properties. On a fresh record, assigning
                // default(DateTime) is the only assignment that does nothing.
                if (this.ActivatedDate != value)
                {
                    this.activatedDate = value;
                    OnPropertyChanged("ActivatedDate");
                    this.Changed = true;
                }
            }
        }


        private DateTime expireDate;

        public DateTime ExpireDate
        {
            get { return this.expireDate; }
            set
            {
                if (this.ExpireDate != value)
                {
                    this.expireDate = value;
                    OnPropertyChanged("ExpireDate");
                    this.Changed = true;
                }
            }
        }

        private string status;

        public string Status
        {
            get { return this.status; }
            set
            {
                if (this.Status == null) this.status = value;
                else if (this.Status != value)
                {
                    this.status = value;
                    OnPropertyChanged("Status");
                    this.Changed = true;
                }
            }
        }

        private string activateType;

        public string ActivateType
        {
            get { return this.activateType; }
            set
            {
                if (this.ActivateType == null) this.activateType = value;
                else if (this.ActivateType != value)
                {
                    this.activateType = value;
                    OnPropertyChanged("ActivateType");
                    this.Changed = true;
                }
            }
        }


        private string description;

        public string Description
        {
            get { return this.description; }
            set
            {
                if (this.Description == null) this.description = value;
                else if (this.Description != value)
                {
                    this.description = value;
                    OnPropertyChanged("Description");
                    this.Changed = true;
                }
            }
        }

        private string ownerFirstName;

        public string OwnerFirstName
        {
            get { return this.ownerFirstName; }
            set
            {
                if (this.OwnerFirstName == null) this.ownerFirstName = value;
                else if (this.OwnerFirstName != value)
                {
                    this.ownerFirstName = value;
                    OnPropertyChanged("OwnerFirstName");
                    this.Changed = true;
                }
            }
        }

        private string ownerLastName;

        public string OwnerLastName
        {
            get { return this.ownerLastName; }
            set
            {
                if (this.OwnerLastName == null) this.ownerLastName = value;
                else if (this.OwnerLastName != value)
                {
                    this.ownerLastName = value;
                    OnPropertyChanged("OwnerLastName");
                    this.Changed = true;
                }
            }
        }

        private string storeName;

        public string StoreName
        {
            get { return this.storeName; }
            set
            {
                if (this.StoreName == null) this.storeName = value;
                else if (this.StoreName != value)
                {
                    this.storeName = value;
                    OnPropertyChanged("StoreName");
                    this.Changed = true;
                }
            }
        }

        private string addr1;

        public string Addr1
        {
            get { return this.addr1; }
            set
            {
                if (this.Addr1 == null) this.addr1 = value;
                else if (this.Addr1 != value)
                {
                    this.addr1 = value;
                    OnPropertyChanged("Addr1");
                    this.Changed = true;
                }
            }
        }

        private string addr2;

        public string Addr2
        {
            get { return this.addr2; }
            set
            {
                if (this.Addr2 == null) this.addr2 = value;
                else if (this.Addr2 != value)
                {
                    this.addr2 = value;
                    OnPropertyChanged("Addr2");
                    this.Changed = true;
                }
            }
        }

        private string city;

        public string City
        {
            get { return this.city; }
            set
            {
                if (this.City == null) this.city = value;
                else if (this.City != value)
                {
                    this.city = value;
                    OnPropertyChanged("City");
                    this.Changed = true;
                }
            }
        }


        private string state;

        public string State
        {
            get { return this.state; }
            set
            {
                if (this.State == null) this.state = value;
                else if (this.State != value)
                {
                    this.state = value;
                    OnPropertyChanged("State");
                    this.Changed = true;
                }
            }
        }

        private string country;

        public string Country
        {
            get { return this.country; }
            set
            {
                if (this.Country == null) this.country = value;
                else if (this.Country != value)
                {
                    this.country = value;
                    OnPropertyChanged("Country");
                    this.Changed = true;
                }
            }
        }

        private string zip;

        /// <summary>
        /// Validator.ValidateProperty in the setter below evaluates this attribute;
        /// RegularExpressionAttribute treats null and empty strings as valid and requires the
        /// pattern to match the whole value.
        /// </summary>
        [System.ComponentModel.DataAnnotations.RegularExpression(@"\b^[0-9]*\b", ErrorMessage = "Zip Code is only digits allowed !")]
        public string Zip
        {
            get { return this.zip; }
            set
            {
                // The assignment onto a null Zip skips validation, so only edits to an already
                // stored value are checked.
                if (this.Zip == null) this.zip = value;
                else if (this.Zip != value)
                {
                    // ValidateProperty throws ValidationException carrying the attribute's
                    // ErrorMessage when the value fails. It runs before the field is written, so a
                    // rejected edit leaves zip, Changed and listeners untouched, and the exception
                    // reaches whoever assigned the property.
                    System.ComponentModel.DataAnnotations.Validator.ValidateProperty(value, new System.ComponentModel.DataAnnotations.ValidationContext(this, null, null) { MemberName = "Zip" });
                    this.zip = value;
                    OnPropertyChanged("Zip");
                    this.Changed = true;
                }
            }
        }

        private string telephone;

        [System.ComponentModel.DataAnnotations.RegularExpression("[0-9]", ErrorMessage = "Invalid Telephone Number !")]
        public string Telephone
        {
            get { return this.telephone; }
            set
            {
                if (this.Telephone == null) this.telephone = value;
                else if (this.Telephone != value)
                {
                    this.telephone = value;
                    OnPropertyChanged("Telephone");
                    this.Changed = true;
                }
            }
        }

        private string mobile;

        [System.ComponentModel.DataAnnotations.RegularExpression("[0-9]", ErrorMessage = "Invalid Mibile Number !")]
        public string Mobile
        {
            get { return this.mobile; }
            set
            {
                if (this.Mobile == null) this.mobile = value;
                else if (this.Mobile != value)
                {
                    this.mobile = value;
                    OnPropertyChanged("Mobile");
                    this.Changed = true;
                }
            }
        }

        private string email;

        [System.ComponentModel.DataAnnotations.RegularExpression(@"[a-zA-Z0-9\.\-]+@[a-z0-9.-]+\.[a-z]{2,4}", ErrorMessage = "Invalid E-mail !")]
        public string Email
        {
            get { return this.email; }
            set
            {
                if (this.Email == null) this.email = value;
                else if (this.Email != value)
                {
                    // Works like Zip: only edits to an existing Email are checked, and a failed
                    // check throws before anything changes. The pattern must match the whole value
                    // and its part after the @ allows only lowercase letters, so an address with
                    // an uppercase letter in its domain is rejected while the same address in
                    // lowercase passes.
                    System.ComponentModel.DataAnnotations.Validator.ValidateProperty(value, new System.ComponentModel.DataAnnotations.ValidationContext(this, null, null) { MemberName = "Email" });
                    this.email = value;
                    OnPropertyChanged("Email");
                    this.Changed = true;
                }
            }
        }

        private DateTime modifiedDate;

        public DateTime ModifiedDate
        {
            get { return this.modifiedDate; }
            set
            {
                // ModifiedDate goes through the same check, so writing the modification stamp
                // itself marks the record changed.
                if (this.ModifiedDate != value)
                {
                    this.modifiedDate = value;
                    OnPropertyChanged("ModifiedDate");
                    this.Changed = true;
                }
            }
        }

        private int modPersonID;

        public int ModPersonID
        {
            get { return this.modPersonID; }
            set
            {
                // Int fields start at 0, so on a fresh record assigning 0 does nothing and any
                // other number notifies and sets Changed at once.
                if (this.ModPersonID != value)
                {
                    this.modPersonID = value;
                    OnPropertyChanged("ModPersonID");
                    this.Changed = true;
                }
            }
        }

        private string modPersonName;

        public string ModPersonName
        {
            get { return this.modPersonName; }
            set
            {
                if (this.ModPersonName == null) this.modPersonName = value;
                else if (this.ModPersonName != value)
                {
                    this.modPersonName = value;
                    OnPropertyChanged("ModPersonName");
                    this.Changed = true;
                }
            }
        }

        private int modReasonID;

        public int ModReasonID
        {
            get { return this.modReasonID; }
            set
            {
                if (this.ModReasonID != value)
                {
                    this.modReasonID = value;
                    OnPropertyChanged("ModReasonID");
                    this.Changed = true;
                }
            }
        }

        private string modReason;

        public string ModReason
        {
            get { return this.modReason; }
            set
            {
                if (this.ModReason == null) this.modReason = value;
                else if (this.ModReason != value)
                {
                    this.modReason = value;
                    OnPropertyChanged("ModReason");
                    this.Changed = true;
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged for every data property, ID included, without touching Changed,
        /// which is not in the list. Clone writes backing fields directly and first string
        /// assignments are silent, so listeners only see those values after this call.
        /// </summary>
        public void NotifyAllValues()
        {
            OnPropertyChanged("ID");
            OnPropertyChanged("SerialNumber");
            OnPropertyChanged("SnType");
            OnPropertyChanged("ProcessorID");
            OnPropertyChanged("BaseboardSN");
            OnPropertyChanged("MacAddr");
            OnPropertyChanged("Version");
            OnPropertyChanged("ActivateCode");
            OnPropertyChanged("ActivatedDate");
            OnPropertyChanged("ExpireDate");
            OnPropertyChanged("Status");
            OnPropertyChanged("ActivateType");
            OnPropertyChanged("Description");
            OnPropertyChanged("OwnerFirstName");
            OnPropertyChanged("OwnerLastName");
            OnPropertyChanged("StoreName");
            OnPropertyChanged("Addr1");
            OnPropertyChanged("Addr2");
            OnPropertyChanged("City");
            OnPropertyChanged("State");
            OnPropertyChanged("Country");
            OnPropertyChanged("Zip");
            OnPropertyChanged("Telephone");
            OnPropertyChanged("Mobile");
            OnPropertyChanged("Email");
            OnPropertyChanged("ModifiedDate");
            OnPropertyChanged("ModPersonID");
            OnPropertyChanged("ModPersonName");
            OnPropertyChanged("ModReasonID");
            OnPropertyChanged("ModReason");
        }

        /***********/
        /* Methods */
        /***********/

        public object Clone()
        {
            // Copies each of the 30 backing fields directly, bypassing the setters, so the copy
            // starts with Changed false, raises no events and skips Zip and Email validation. The
            // string fields share references with the source, and strings are immutable. The
            // result is typed object and must be cast back to ActivateRecord; the new instance has
            // no PropertyChanged subscribers.
            ActivateRecord clone = new ActivateRecord();

            clone.id = this.id;
            clone.serialNumber = this.serialNumber;
            clone.snType = this.snType;
            clone.processorID = this.processorID;
            clone.baseboardSN = this.baseboardSN;
            clone.macAddr = this.macAddr;
            clone.version = this.version;
            clone.activateCode = this.activateCode;
            clone.activatedDate = this.activatedDate;
            clone.expireDate = this.expireDate;
            clone.status = this.status;
            clone.activateType = this.activateType;
            clone.description = this.description;
            clone.ownerFirstName = this.ownerFirstName;
            clone.ownerLastName = this.ownerLastName;
            clone.storeName = this.storeName;
            clone.addr1 = this.addr1;
            clone.addr2 = this.addr2;
            clone.city = this.city;
            clone.state = this.state;
            clone.country = this.country;
            clone.zip = this.zip;
            clone.telephone = this.telephone;
            clone.mobile = this.mobile;
            clone.email = this.email;
            clone.modifiedDate = this.modifiedDate;
            clone.modPersonID = this.modPersonID;
            clone.modPersonName = this.modPersonName;
            clone.modReasonID = this.modReasonID;
            clone.modReason = this.modReason;

            return clone;
        }

        /// <summary>
        /// Pushes each value through the target's public setters, so the target follows its own
        /// rules: null target strings take the value silently, differing values notify and set the
        /// target's Changed, and equal values do nothing. Zip or Email can throw
        /// ValidationException partway, leaving earlier fields copied and later ones unchanged. ID
        /// is copied without notification, and the source's Changed flag is not copied. Returns the
        /// same target instance, typed object.
        /// </summary>
        public object CopyTo(ActivateRecord clonedItem)
        {
            clonedItem.ID = this.ID;
            clonedItem.SerialNumber = this.SerialNumber;
            // SnType goes through its setter like the others, so a differing type notifies and
            // marks the target changed.
            clonedItem.SnType = this.SnType;
            clonedItem.ProcessorID = this.ProcessorID;
            clonedItem.BaseboardSN = this.BaseboardSN;
            clonedItem.MacAddr = this.MacAddr;
            clonedItem.Version = this.Version;
            clonedItem.ActivateCode = this.ActivateCode;
            clonedItem.ActivatedDate = this.ActivatedDate;
            clonedItem.ExpireDate = this.ExpireDate;
            clonedItem.Status = this.Status;
            clonedItem.ActivateType = this.ActivateType;
            clonedItem.Description = this.Description;
            clonedItem.OwnerFirstName = this.OwnerFirstName;
            clonedItem.OwnerLastName = this.OwnerLastName;
            clonedItem.StoreName = this.StoreName;
            clonedItem.Addr1 = this.Addr1;
            clonedItem.Addr2 = this.Addr2;
            clonedItem.City = this.City;
            clonedItem.State = this.State;
            clonedItem.Country = this.Country;
            clonedItem.Zip = this.Zip;
            clonedItem.Telephone = this.Telephone;
            clonedItem.Mobile = this.Mobile;
            clonedItem.Email = this.Email;
            clonedItem.ModifiedDate = this.ModifiedDate;
            clonedItem.ModPersonID = this.ModPersonID;
            clonedItem.ModPersonName = this.ModPersonName;
            clonedItem.ModReasonID = this.ModReasonID;
            clonedItem.ModReason = this.ModReason;

            return clonedItem;
        }

        /// <summary>
        /// Value comparison of the 30 data fields. Changed is ignored, so an edited record equals
        /// an unedited one holding the same values. Returns false for null and true for the same
        /// instance without looking at any field.
        /// </summary>
        public bool IsSame(ActivateRecord other)
        {
            if (other == null)
                return false;

            if (object.ReferenceEquals(other, this))
                return true;

            if (!other.id.Equals(id)) return false;
            // String != compares contents ordinally: two nulls count as equal, while null against
            // an empty string counts as different.
            if (other.serialNumber != serialNumber) return false;
            if (other.snType != snType) return false;
            if (other.processorID != processorID) return false;
            if (other.baseboardSN != baseboardSN) return false;
            if (other.macAddr != macAddr) return false;
            if (other.version != version) return false;
            if (other.activateCode != activateCode) return false;
            // DateTime.Equals compares ticks only, so two values with the same clock time but a
            // different Kind count as equal.
            if (!other.activatedDate.Equals(activatedDate)) return false;
            if (!other.expireDate.Equals(expireDate)) return false;
            if (other.status != status) return false;
            if (other.activateType != activateType) return false;
            if (other.description != description) return false;
            if (other.ownerFirstName != ownerFirstName) return false;
            if (other.ownerLastName != ownerLastName) return false;
            if (other.storeName != storeName) return false;
            if (other.addr1 != addr1) return false;
            if (other.addr2 != addr2) return false;
            if (other.city != city) return false;
            if (other.state != state) return false;
            if (other.country != country) return false;
            if (other.zip != zip) return false;
            if (other.telephone != telephone) return false;
            if (other.mobile != mobile) return false;
            if (other.email != email) return false;
            if (!other.modifiedDate.Equals(modifiedDate)) return false;
            if (!other.modPersonID.Equals(modPersonID)) return false;
            if (other.modPersonName != modPersonName) return false;
            if (!other.modReasonID.Equals(modReasonID)) return false;
            if (other.modReason != modReason) return false;

            // Reached only when all 30 checks pass; the first mismatch returns early.
            return true;
        }
    }    
}
