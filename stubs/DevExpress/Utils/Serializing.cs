// Stand-in for DevExpress.Utils.Serializing (DevExpress WinForms is not to be had here): the attributes that
// mark which properties a layout is saved with, and how.
using System;

namespace DevExpress.Utils.Serializing
{
    public enum XtraSerializationVisibility
    {
        Hidden,
        Visible,
        Content,
        Collection
    }

    [Flags]
    public enum XtraSerializationFlags
    {
        None = 0,
        DefaultValue = 1
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class XtraSerializablePropertyAttribute : Attribute
    {
        public XtraSerializablePropertyAttribute()
            : this(XtraSerializationVisibility.Visible, XtraSerializationFlags.None)
        {
        }

        /// <summary>
        /// createItems and useFindItem are ignored in this stub, while DevExpress keeps them on the
        /// attribute for its serializer to read.
        /// </summary>
        public XtraSerializablePropertyAttribute(bool collection, bool createItems, bool useFindItem)
            : this(collection ? XtraSerializationVisibility.Collection : XtraSerializationVisibility.Visible,
                XtraSerializationFlags.None)
        {
        }

        public XtraSerializablePropertyAttribute(XtraSerializationVisibility visibility, XtraSerializationFlags flags)
        {
            Visibility = visibility;
            Flags = flags;
        }

        public XtraSerializationVisibility Visibility { get; private set; }
        public XtraSerializationFlags Flags { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class XtraSerializablePropertyIdAttribute : Attribute
    {
        public XtraSerializablePropertyIdAttribute(int id)
        {
            Id = id;
        }

        public int Id { get; private set; }
    }
}
