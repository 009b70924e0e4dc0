/*
 * Base class for objects that carry a string Id, a Name and a Description. Every setter raises
 * PropertyChanged, and equality, the == and != operators and the hash code all depend only on Id.
 * Each new instance starts with a fresh GUID string as its Id, so two objects count as equal only
 * when one's Id was copied or assigned from the other.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Processes
{
    public abstract class ANameDescription : INameDescription, IEquatable<ANameDescription>
    {
        /// <summary>
        /// A fresh GUID per instance, so objects built by separate constructor calls never compare
        /// equal until Id is reassigned.
        /// </summary>
        protected string _id = Guid.NewGuid().ToString();
        protected string _name;
        protected string _description;

        #region NameDescription members

        [Browsable(false)]
        [JsonProperty(Order = 0)]
        public string Id { get => _id; protected set {
                // Raises PropertyChanged even when the new value equals the old one, as do the
                // Name and Description setters.
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }
        [Display(Order = 1)]
        [JsonProperty(Order = 1)]
        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        [Display(Order = 2)]
        [JsonProperty(Order = 2)]
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        #endregion
        public event PropertyChangedEventHandler PropertyChanged;
        public override string ToString()
        {
            // A null Name shows as an empty string rather than null.
            return Name ?? string.Empty;
        }
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override bool Equals(object obj)
        {
            // Accepts any INameDescription, not just this class, so a Tag and a TagType sharing an
            // Id compare equal here.
            return (obj is INameDescription n) && n.Id == Id;
        }
        public override int GetHashCode()
        {
            return _id == null ? 0 : _id.GetHashCode();
        }

        public bool Equals(ANameDescription other)
        {
            if (Object.ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Compares the Id fields directly; two null Ids count as equal.
            return _id == other._id;
        }

        /// <summary>
        /// Object.Equals returns true for two nulls, false when only one side is null, and
        /// otherwise calls the virtual Equals(object).
        /// </summary>
        public static bool operator ==(ANameDescription left, ANameDescription right) => Object.Equals(left, right);

        public static bool operator !=(ANameDescription left, ANameDescription right) => !Object.Equals(left, right);   
    }
}
