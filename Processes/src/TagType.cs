/*
 * TagType is a named group holding a collection of Tag values. Tag adds an optional HyperLink.
 * TagType's constructor writes the fields directly, so it raises no PropertyChanged. Tag's
 * constructor goes through the Name setter and does raise the event, but nothing can have
 * subscribed yet.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Processes
{
    public class TagType : ANameDescription, ITagType
    {
        public TagType() : this("New Tag Type", "Description Pending") { }

        [Browsable(false)] public ObservableCollection<ITag> Values { get; set; } = new ObservableCollection<ITag>();

        public TagType(string name, string description)
        {
            _name = name;
            _description = description;
        }
    }
    public class Tag : ANameDescription, ITag
    {
        public Tag() : this("New Tag") { }

        public Tag(string name)
        {
            this.Name = name;
        }

        private string _hyperLink;
        public string HyperLink
        {
            get => _hyperLink;
            set
            {
                if (value == _hyperLink) return;
                _hyperLink = value;
                OnPropertyChanged();
            }
        }
    }
}
