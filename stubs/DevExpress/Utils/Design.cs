// Stand-in for DevExpress.Utils.Design (DevExpress WinForms is not to be had here): design-time helpers that
// the controls' properties name; at run time they change nothing.
using System;
using System.ComponentModel;

namespace DevExpress.Utils.Design
{
    /// <summary>
    /// Converts an image list property; the stand-in keeps the plain TypeConverter behaviour.
    /// </summary>
    public class ImageCollectionImagesConverter : TypeConverter
    {
    }

    /// <summary>
    /// Marks a collection property that a derived control's designer inherits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InheritableCollectionAttribute : Attribute
    {
    }
}
