// Stand-in for the shared part of the third-party Windows Forms control suite the program's screens are
// built with (namespace Infragistics.Win): appearances, value lists, the tri-state boolean, hit-test
// elements and property-change notifications. Written from the program's callers only; the controls of
// the other files (grid, tree, toolbars, docking, ...) use these.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>A boolean that can also defer to a default.</summary>
    public enum DefaultableBoolean { Default = 0, True = 1, False = 2 }

    /// <summary>Horizontal alignment.</summary>
    public enum HAlign { Default = 0, Left = 1, Center = 2, Right = 3 }

    /// <summary>Vertical alignment.</summary>
    public enum VAlign { Default = 0, Top = 1, Middle = 2, Bottom = 3 }

    /// <summary>Gradient fill style of a background.</summary>
    public enum GradientStyle { Default = 0, None = 1, Vertical = 2, Horizontal = 3, ForwardDiagonal = 4, BackwardDiagonal = 5, Elliptical = 6 }

    /// <summary>What a gradient is aligned to.</summary>
    public enum GradientAlignment { Default = 0, Element = 1, Client = 2, Form = 3 }

    /// <summary>Border style of an element.</summary>
    public enum UIElementBorderStyle { Default = 0, None = 1, Dotted = 2, Dashed = 3, Solid = 4, Inset = 5, Raised = 6, InsetSoft = 7, RaisedSoft = 8, Etched = 9, Rounded1 = 10, Rounded4 = 11 }

    /// <summary>How text is trimmed when it does not fit.</summary>
    public enum TextTrimming { Default = 0, None = 1, Character = 2, Word = 3, EllipsisCharacter = 4, EllipsisWord = 5, EllipsisPath = 6 }

    /// <summary>How tooltips are drawn.</summary>
    public enum ToolTipDisplayStyle { Default = 0, Standard = 1, BalloonTip = 2, Office2007 = 3 }

    /// <summary>How headers are drawn.</summary>
    public enum HeaderStyle { Default = 0, Standard = 1, WindowsXPCommand = 2, XPThemed = 3 }

    /// <summary>How transparency of a color is applied.</summary>
    public enum Alpha { Default = 0, Opaque = 1, Transparent = 2, UseAlphaLevel = 3 }

    /// <summary>Whether an expansion indicator is shown.</summary>
    public enum ShowExpansionIndicator { Default = 0, Always = 1, Never = 2, CheckOnExpand = 3, CheckOnDisplay = 4 }

    /// <summary>Font settings of an appearance.</summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FontData
    {
        /// <summary>Bold.</summary>
        public DefaultableBoolean Bold { get; set; }
        /// <summary>Italic.</summary>
        public DefaultableBoolean Italic { get; set; }
        /// <summary>Underline.</summary>
        public DefaultableBoolean Underline { get; set; }
        /// <summary>Strikeout.</summary>
        public DefaultableBoolean Strikeout { get; set; }
        /// <summary>Font name (empty: the control's).</summary>
        public string Name { get; set; }
        /// <summary>Size in points (0: the control's).</summary>
        public float SizeInPoints { get; set; }

        /// <summary>The font these settings make from a base font.</summary>
        public Font Apply(Font baseFont)
        {
            if (baseFont == null)
                return null;
            FontStyle style = baseFont.Style;
            style = Set(style, FontStyle.Bold, Bold);
            style = Set(style, FontStyle.Italic, Italic);
            style = Set(style, FontStyle.Underline, Underline);
            style = Set(style, FontStyle.Strikeout, Strikeout);
            string name = string.IsNullOrEmpty(Name) ? baseFont.FontFamily.Name : Name;
            float size = SizeInPoints > 0 ? SizeInPoints : baseFont.SizeInPoints;
            if (style == baseFont.Style && name == baseFont.FontFamily.Name && size == baseFont.SizeInPoints)
                return baseFont;
            return new Font(name, size, style, GraphicsUnit.Point);
        }

        internal bool IsDefault
        {
            get { return Bold == DefaultableBoolean.Default && Italic == DefaultableBoolean.Default && Underline == DefaultableBoolean.Default && Strikeout == DefaultableBoolean.Default && string.IsNullOrEmpty(Name) && SizeInPoints == 0; }
        }

        private static FontStyle Set(FontStyle style, FontStyle flag, DefaultableBoolean value)
        {
            if (value == DefaultableBoolean.True) return style | flag;
            if (value == DefaultableBoolean.False) return style & ~flag;
            return style;
        }
    }

    /// <summary>Base of appearances.</summary>
    public abstract class AppearanceBase
    {
    }

    /// <summary>
    /// Colors, font, image and alignment of an element. Values left unset defer to the element's defaults.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Appearance : AppearanceBase, ICloneable
    {
        private FontData m_fontData = new FontData();

        /// <summary>An appearance with nothing set.</summary>
        public Appearance() { }
        /// <summary>An appearance with a key (in an appearances collection).</summary>
        public Appearance(string key) { Key = key; }

        /// <summary>Key in its collection.</summary>
        public string Key { get; set; }
        private Color m_backColor;
        private Color m_foreColor;
        private object m_image;

        /// <summary>Raised when a color or the image changes.</summary>
        public event EventHandler Changed;

        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        /// <summary>Background color (Empty: default).</summary>
        public Color BackColor { get { return m_backColor; } set { m_backColor = value; OnChanged(); } }
        /// <summary>Second background color of a gradient.</summary>
        public Color BackColor2 { get; set; }
        /// <summary>Transparency of the background.</summary>
        public Alpha BackColorAlpha { get; set; }
        /// <summary>Gradient style.</summary>
        public GradientStyle BackGradientStyle { get; set; }
        /// <summary>Gradient alignment.</summary>
        public GradientAlignment BackGradientAlignment { get; set; }
        /// <summary>Border color.</summary>
        public Color BorderColor { get; set; }
        /// <summary>Text color (Empty: default).</summary>
        public Color ForeColor { get { return m_foreColor; } set { m_foreColor = value; OnChanged(); } }
        /// <summary>Transparency of the foreground.</summary>
        public Alpha ForegroundAlpha { get; set; }
        /// <summary>Alpha level used with <see cref="Infragistics.Win.Alpha.UseAlphaLevel"/>.</summary>
        public short AlphaLevel { get; set; }
        /// <summary>Cursor over the element.</summary>
        public Cursor Cursor { get; set; }
        /// <summary>Font settings.</summary>
        public FontData FontData { get { return m_fontData; } }
        /// <summary>Image (an Image, or an index into an image list).</summary>
        public object Image { get { return m_image; } set { m_image = value; OnChanged(); } }
        /// <summary>Horizontal alignment of the image.</summary>
        public HAlign ImageHAlign { get; set; }
        /// <summary>Vertical alignment of the image.</summary>
        public VAlign ImageVAlign { get; set; }
        /// <summary>Horizontal alignment of the text.</summary>
        public HAlign TextHAlign { get; set; }
        /// <summary>Vertical alignment of the text.</summary>
        public VAlign TextVAlign { get; set; }
        /// <summary>Text trimming.</summary>
        public TextTrimming TextTrimming { get; set; }
        /// <summary>Whether the appearance's resources are applied even when the element has its own.</summary>
        public string ForceApplyResources { get; set; }

        /// <summary>The text alignment as a string (for serialization).</summary>
        public string TextHAlignAsString
        {
            get { return TextHAlign.ToString(); }
            set { TextHAlign = string.IsNullOrEmpty(value) ? HAlign.Default : (HAlign)Enum.Parse(typeof(HAlign), value, true); }
        }

        /// <summary>Clears the background color.</summary>
        public void ResetBackColor() { BackColor = Color.Empty; }
        /// <summary>Clears the text color.</summary>
        public void ResetForeColor() { ForeColor = Color.Empty; }

        /// <summary>Clears every setting.</summary>
        public void Reset()
        {
            BackColor = BackColor2 = BorderColor = ForeColor = Color.Empty;
            BackColorAlpha = ForegroundAlpha = Alpha.Default;
            AlphaLevel = 0;
            BackGradientStyle = GradientStyle.Default;
            BackGradientAlignment = GradientAlignment.Default;
            Cursor = null;
            m_fontData = new FontData();
            Image = null;
            ImageHAlign = TextHAlign = HAlign.Default;
            ImageVAlign = TextVAlign = VAlign.Default;
            TextTrimming = TextTrimming.Default;
        }

        /// <summary>A copy of this appearance.</summary>
        public object Clone()
        {
            Appearance copy = (Appearance)MemberwiseClone();
            copy.Changed = null;
            copy.m_fontData = (FontData)m_fontData.GetType().GetMethod("MemberwiseClone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(m_fontData, null);
            return copy;
        }

        /// <summary>Copies the settings of this appearance that are set over another (merging).</summary>
        public void MergeOnto(Appearance target)
        {
            if (target == null) return;
            if (!BackColor.IsEmpty) target.BackColor = BackColor;
            if (!ForeColor.IsEmpty) target.ForeColor = ForeColor;
            if (!BorderColor.IsEmpty) target.BorderColor = BorderColor;
            if (Image != null) target.Image = Image;
            if (TextHAlign != HAlign.Default) target.TextHAlign = TextHAlign;
            if (FontData.Bold != DefaultableBoolean.Default) target.FontData.Bold = FontData.Bold;
            if (FontData.Italic != DefaultableBoolean.Default) target.FontData.Italic = FontData.Italic;
            if (FontData.Underline != DefaultableBoolean.Default) target.FontData.Underline = FontData.Underline;
            if (FontData.SizeInPoints > 0) target.FontData.SizeInPoints = FontData.SizeInPoints;
            if (!string.IsNullOrEmpty(FontData.Name)) target.FontData.Name = FontData.Name;
        }

        /// <summary>The image, when it is an Image, or the image at its index in a list.</summary>
        public Image GetImage(ImageList imageList)
        {
            Image image = Image as Image;
            if (image != null) return image;
            if (Image is int && imageList != null && (int)Image >= 0 && (int)Image < imageList.Images.Count)
                return imageList.Images[(int)Image];
            return null;
        }

        /// <summary>Whether any setting is made.</summary>
        public bool HasSettings
        {
            get { return !BackColor.IsEmpty || !ForeColor.IsEmpty || Image != null || !FontData.IsDefault || TextHAlign != HAlign.Default; }
        }
    }

    /// <summary>Named appearances of a control.</summary>
    public class AppearancesCollection : IEnumerable
    {
        private readonly List<Appearance> m_items = new List<Appearance>();

        /// <summary>Adds a new appearance under a key and returns it.</summary>
        public Appearance Add(string key)
        {
            Appearance appearance = new Appearance(key);
            m_items.Add(appearance);
            return appearance;
        }

        /// <summary>Adds an appearance.</summary>
        public int Add(Appearance appearance)
        {
            m_items.Add(appearance);
            return m_items.Count - 1;
        }

        /// <summary>Number of appearances.</summary>
        public int Count { get { return m_items.Count; } }

        /// <summary>The appearance at an index.</summary>
        public Appearance this[int index] { get { return m_items[index]; } }

        /// <summary>The appearance with a key (the first one of that key).</summary>
        public Appearance this[string key]
        {
            get
            {
                foreach (Appearance a in m_items)
                    if (a.Key == key) return a;
                throw new ArgumentException("Key not found: " + key);
            }
        }

        /// <summary>Whether an appearance with the key exists.</summary>
        public bool Exists(string key)
        {
            foreach (Appearance a in m_items)
                if (a.Key == key) return true;
            return false;
        }

        /// <summary>Removes every appearance.</summary>
        public void Clear() { m_items.Clear(); }

        /// <summary>Enumerates the appearances.</summary>
        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
    }

    /// <summary>One entry of a value list: a value and the text shown for it.</summary>
    public class ValueListItem
    {
        /// <summary>An empty item.</summary>
        public ValueListItem() { }
        /// <summary>An item whose text is its value's.</summary>
        public ValueListItem(object dataValue) { DataValue = dataValue; }
        /// <summary>An item with a value and its text.</summary>
        public ValueListItem(object dataValue, string displayText) { DataValue = dataValue; DisplayText = displayText; }

        /// <summary>The value.</summary>
        public object DataValue { get; set; }
        private string m_displayText;
        /// <summary>The text shown (the value's text when not set).</summary>
        public string DisplayText
        {
            get { return m_displayText ?? (DataValue == null ? string.Empty : DataValue.ToString()); }
            set { m_displayText = value; }
        }
        /// <summary>Free data.</summary>
        public object Tag { get; set; }
        /// <summary>Appearance.</summary>
        public Appearance Appearance { get; } = new Appearance();

        /// <summary>The text shown.</summary>
        public override string ToString() { return DisplayText; }
    }

    /// <summary>The items of a value list.</summary>
    public class ValueListItemsCollection : IEnumerable
    {
        private readonly List<ValueListItem> m_items = new List<ValueListItem>();
        internal event EventHandler Changed;

        /// <summary>Adds an item.</summary>
        public ValueListItem Add(ValueListItem item) { m_items.Add(item); OnChanged(); return item; }
        /// <summary>Adds a value with its text.</summary>
        public ValueListItem Add(object dataValue, string displayText) { return Add(new ValueListItem(dataValue, displayText)); }
        /// <summary>Adds a value.</summary>
        public ValueListItem Add(object dataValue) { return Add(new ValueListItem(dataValue)); }
        /// <summary>Adds items.</summary>
        public void AddRange(ValueListItem[] items) { m_items.AddRange(items); OnChanged(); }
        /// <summary>Removes every item.</summary>
        public void Clear() { m_items.Clear(); OnChanged(); }
        /// <summary>Removes an item.</summary>
        public void Remove(ValueListItem item) { m_items.Remove(item); OnChanged(); }
        /// <summary>Removes the item at an index.</summary>
        public void RemoveAt(int index) { m_items.RemoveAt(index); OnChanged(); }
        /// <summary>Number of items.</summary>
        public int Count { get { return m_items.Count; } }
        /// <summary>The item at an index.</summary>
        public ValueListItem this[int index] { get { return m_items[index]; } }
        /// <summary>Index of an item.</summary>
        public int IndexOf(ValueListItem item) { return m_items.IndexOf(item); }
        /// <summary>Enumerates the items.</summary>
        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
        /// <summary>All items.</summary>
        public ValueListItem[] All { get { return m_items.ToArray(); } }

        private void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
    }

    /// <summary>A list of values with their display texts (combo boxes, grid cells).</summary>
    public class ValueList
    {
        private readonly ValueListItemsCollection m_items = new ValueListItemsCollection();

        /// <summary>An empty list.</summary>
        public ValueList() { }
        /// <summary>An empty list with an id.</summary>
        public ValueList(int id) { }

        /// <summary>The items.</summary>
        public ValueListItemsCollection ValueListItems { get { return m_items; } }
        /// <summary>Key of the list.</summary>
        public string Key { get; set; }
        /// <summary>Index of the selected item (-1: none).</summary>
        public int SelectedIndex { get; set; } = -1;
        /// <summary>The selected item.</summary>
        public ValueListItem SelectedItem
        {
            get { return SelectedIndex >= 0 && SelectedIndex < m_items.Count ? m_items[SelectedIndex] : null; }
        }
        /// <summary>How values are displayed.</summary>
        public object DisplayStyle { get; set; }

        /// <summary>Removes every item and the selection.</summary>
        public void Reset()
        {
            m_items.Clear();
            SelectedIndex = -1;
        }

        /// <summary>The item whose value equals a value (null: none).</summary>
        public ValueListItem FindByDataValue(object value)
        {
            foreach (ValueListItem item in m_items)
                if (Equals(item.DataValue, value)) return item;
            return null;
        }
    }

    /// <summary>
    /// A part of a control found by a hit test (a cell, a header, a node, ...). Elements nest: a cell
    /// element's parent is its row's element; <see cref="GetContext"/> gives the object behind an element
    /// or one of its ancestors.
    /// </summary>
    public class UIElement
    {
        private readonly UIElement m_parent;
        private readonly Rectangle m_rect;
        private readonly List<object> m_contexts = new List<object>();
        private readonly Func<Point, UIElement> m_hitTest;

        /// <summary>An element within a parent, covering a rectangle, standing for some objects.</summary>
        public UIElement(UIElement parent, Rectangle rect, params object[] contexts)
        {
            m_parent = parent;
            m_rect = rect;
            if (contexts != null)
                foreach (object o in contexts)
                    if (o != null) m_contexts.Add(o);
        }

        /// <summary>A root element that finds its children by a hit test.</summary>
        public UIElement(Rectangle rect, Func<Point, UIElement> hitTest, params object[] contexts) : this(null, rect, contexts)
        {
            m_hitTest = hitTest;
        }

        /// <summary>The parent element.</summary>
        public UIElement Parent { get { return m_parent; } }
        /// <summary>The rectangle covered.</summary>
        public Rectangle Rect { get { return m_rect; } }

        /// <summary>The deepest element at a point (this element when no child is there; null outside).</summary>
        public UIElement ElementFromPoint(Point point)
        {
            if (m_hitTest != null)
            {
                UIElement child = m_hitTest(point);
                if (child != null) return child;
            }
            return m_rect.Contains(point) ? this : null;
        }

        /// <summary>The object of a type behind this element or its nearest ancestor that has one.</summary>
        public object GetContext(Type type)
        {
            for (UIElement e = this; e != null; e = e.m_parent)
                foreach (object o in e.m_contexts)
                    if (type == null || type.IsInstanceOfType(o)) return o;
            return null;
        }

        /// <summary>The object of a type behind this element.</summary>
        public object GetContext(Type type, bool checkParentElementContexts)
        {
            if (checkParentElementContexts) return GetContext(type);
            foreach (object o in m_contexts)
                if (type == null || type.IsInstanceOfType(o)) return o;
            return null;
        }

        /// <summary>This element or its nearest ancestor of an element type.</summary>
        public UIElement GetAncestor(Type type)
        {
            for (UIElement e = this; e != null; e = e.m_parent)
                if (type.IsInstanceOfType(e)) return e;
            return null;
        }
    }

    /// <summary>Drawing settings of elements.</summary>
    public class UIElementDrawParams
    {
        /// <summary>Glyphs of a standard radio button.</summary>
        public static readonly GlyphInfoBase StandardRadioButtonGlyphInfo = new GlyphInfoBase("RadioButton");
        /// <summary>Glyphs of a standard check box.</summary>
        public static readonly GlyphInfoBase StandardCheckBoxGlyphInfo = new GlyphInfoBase("CheckBox");
    }

    /// <summary>Which glyph a check editor draws.</summary>
    public class GlyphInfoBase
    {
        internal GlyphInfoBase(string name) { Name = name; }
        /// <summary>The glyph's name.</summary>
        public string Name { get; private set; }
    }

    /// <summary>Arguments of events about an element.</summary>
    public class UIElementEventArgs : EventArgs
    {
        /// <summary>Arguments for an element.</summary>
        public UIElementEventArgs(UIElement element) { Element = element; }
        /// <summary>The element.</summary>
        public UIElement Element { get; private set; }
    }

    /// <summary>Handler of element events.</summary>
    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    /// <summary>Arguments of a property change: what changed, down the chain of objects.</summary>
    public class PropertyChangedEventArgs : EventArgs
    {
        /// <summary>Arguments for a change.</summary>
        public PropertyChangedEventArgs(Infragistics.Shared.PropChangeInfo changeInfo) { ChangeInfo = changeInfo; }
        /// <summary>The change.</summary>
        public Infragistics.Shared.PropChangeInfo ChangeInfo { get; private set; }
    }

    /// <summary>Handler of property changes.</summary>
    public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs e);
}

namespace Infragistics.Shared
{
    using System;

    /// <summary>
    /// One link of a property-change chain: the object whose property changed, the property's id, and the
    /// change that caused it (for a change that came up from a sub-object).
    /// </summary>
    public class PropChangeInfo
    {
        /// <summary>A change of a property of a source.</summary>
        public PropChangeInfo(object source, Enum propId, PropChangeInfo trigger)
        {
            Source = source;
            PropId = new PropId(propId);
            Trigger = trigger;
        }

        /// <summary>The object whose property changed.</summary>
        public object Source { get; private set; }
        /// <summary>The property's id (an enum value of the owning control).</summary>
        public PropId PropId { get; private set; }
        /// <summary>The change that caused this one (null: none).</summary>
        public PropChangeInfo Trigger { get; private set; }

        /// <summary>The first change in the chain (from this one down) whose id is the one given.</summary>
        public PropChangeInfo FindPropId(Enum propId)
        {
            for (PropChangeInfo p = this; p != null; p = p.Trigger)
                if (p.PropId == propId) return p;
            return null;
        }

        /// <summary>
        /// The change that set this one off: with a null source, the first change of the chain; else the
        /// first change down the chain whose source is that object.
        /// </summary>
        public PropChangeInfo FindTrigger(object source)
        {
            PropChangeInfo last = null;
            for (PropChangeInfo p = Trigger; p != null; p = p.Trigger)
            {
                if (source != null && ReferenceEquals(p.Source, source)) return p;
                last = p;
            }
            return source == null ? last : null;
        }
    }

    /// <summary>The id of a changed property: a value of one of the controls' property-id enums.</summary>
    public sealed class PropId
    {
        internal PropId(Enum value) { Value = value; }

        /// <summary>The enum value.</summary>
        public Enum Value { get; private set; }

        /// <summary>Whether the id is the enum value.</summary>
        public static bool operator ==(PropId a, Enum b) { return !ReferenceEquals(a, null) && Equals(a.Value, b); }
        /// <summary>Whether the id is not the enum value.</summary>
        public static bool operator !=(PropId a, Enum b) { return !(a == b); }
        /// <summary>The dock manager's id.</summary>
        public static explicit operator Infragistics.Win.UltraWinDock.PropertyIds(PropId id) { return (Infragistics.Win.UltraWinDock.PropertyIds)id.Value; }
        /// <summary>Equality of values.</summary>
        public override bool Equals(object obj) { PropId other = obj as PropId; return other != null ? Equals(Value, other.Value) : Equals(Value, obj); }
        /// <summary>Hash of the value.</summary>
        public override int GetHashCode() { return Value == null ? 0 : Value.GetHashCode(); }
        /// <summary>The value's name.</summary>
        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }

    /// <summary>Base of objects kept under a key in a collection.</summary>
    public abstract class KeyedSubObjectBase
    {
        /// <summary>The key.</summary>
        public virtual string Key { get; set; }
        /// <summary>Free data.</summary>
        public virtual object Tag { get; set; }
    }
}
