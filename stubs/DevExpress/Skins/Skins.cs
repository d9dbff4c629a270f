// Stand-in for DevExpress.Skins (DevExpress WinForms is not to be had here): no skin data exists here,
// so each skin takes its colours from the system colours; SkinManager keeps the assemblies registered.
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.Skins
{
    public class SkinManager
    {
        public static readonly SkinManager Default = new SkinManager();
        private readonly List<Assembly> assemblies = new List<Assembly>();

        public static bool AllowFormSkins { get; private set; } = true;

        public IList<Assembly> RegisteredAssemblies
        {
            get { return assemblies.AsReadOnly(); }
        }

        public static void DisableFormSkins()
        {
            AllowFormSkins = false;
        }

        public void RegisterAssembly(Assembly assembly)
        {
            if (!assemblies.Contains(assembly))
            {
                assemblies.Add(assembly);
            }
        }
    }

    public static class CommonColors
    {
        public const string Control = "Control";
        public const string ControlText = "ControlText";
        public const string DisabledControl = "DisabledControl";
        public const string ReadOnly = "ReadOnly";
        public const string Highlight = "Highlight";
    }

    public class SkinElement
    {
        public SkinElement(Color backColor)
        {
            Color = new AppearanceObject { BackColor = backColor };
        }

        public AppearanceObject Color { get; private set; }
    }

    public class Skin
    {
        private readonly Dictionary<string, SkinElement> elements;

        public Skin(UserLookAndFeel lookAndFeel, Dictionary<string, SkinElement> elements)
        {
            Name = lookAndFeel.ActiveLookAndFeel.SkinName;
            this.elements = elements;
            // Every skin here gets these system colours whatever its name, with DisabledControl
            // and ReadOnly both plain Control, where DevExpress skins carry their own.
            Colors = new Dictionary<string, Color>
            {
                { CommonColors.Control, SystemColors.Control },
                { CommonColors.ControlText, SystemColors.ControlText },
                { CommonColors.DisabledControl, SystemColors.Control },
                { CommonColors.ReadOnly, SystemColors.Control },
                { CommonColors.Highlight, SystemColors.Highlight }
            };
        }

        public string Name { get; private set; }
        public Dictionary<string, Color> Colors { get; private set; }

        /// <summary>
        /// A missing name throws KeyNotFoundException in this stub, where DevExpress's indexer
        /// gives null; CommonSkins and GridSkins here hold no elements, so every lookup on them
        /// throws.
        /// </summary>
        public SkinElement this[string elementName]
        {
            get { return elements[elementName]; }
        }
    }

    public static class CommonSkins
    {
        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return new Skin(lookAndFeel, new Dictionary<string, SkinElement>());
        }
    }

    public static class EditorsSkins
    {
        public const string SkinTextBox = "TextBox";

        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return new Skin(lookAndFeel, new Dictionary<string, SkinElement>
            {
                { SkinTextBox, new SkinElement(SystemColors.Window) }
            });
        }
    }

    public static class GridSkins
    {
        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            return new Skin(lookAndFeel, new Dictionary<string, SkinElement>());
        }
    }
}
