/*
 * Declares the names and contracts for toolbar definitions: enums for XML element names, attribute
 * names and display style, and interfaces for the tools. IQualTool carries the members every tool
 * shares, and the toolbar, button, combo box and text box interfaces add their own;
 * IQualStateButton builds on IQualButton. IQualToolbarManager builds Infragistics toolbars and
 * looks up toolbars and popup tools by key.
 */
using System.Resources;
using System.Xml;
using System.Xml.Serialization;

using Agilent.MassSpectrometry.DataAnalysis;
using Agilent.MassSpectrometry.DataAnalysis.Qualitative;

// Xml element declarations.
//
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Member names match XML tags; for example, ButtonTool and Toolbar are tags that
    /// QualToolbarDefinitions maps.
    /// </summary>
    public enum QualToolbarXmlElementNames
    {
        ButtonTool = 0,
        ComboBoxTool,
        OptionSet,
        PopupControlContainerTool,
        PopupMenuTool,
        StateButtonTool,
        TextBoxTool,
        Toolbar,
        ValueList,
        ValueListItem,
    }
}

// Xml attribute declarations.
//
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    /// <summary>
    /// Members are spelled in lower case, like the attributes they name.
    /// </summary>
    public enum QualToolbarXmlAttributeNames
    {
        checkedflag = 0,
        image,
        instancecaption,
        key,
        main,
        maxwidth,
        minwidth,
        pane,
        resourcestringbasename,
        roottool,
        row,
        separator,
        shortcut,
        style,
        width,
    }
}

// Interfaces.
//
namespace Agilent.MassSpectrometry.DataAnalysis.Qualitative
{
    public enum QualToolDisplayStyle
    {
        /// <summary>
        /// Because its value is 0, Default is what an unset field of this type holds.
        /// </summary>
        Default = 0,
        ImageOnly,
        TextOnly,
        ImageAndText,
    }

    public interface IQualToolbarManager
    {
        void AddAllRootTools();
        void CreateToolbars();
        Infragistics.Win.UltraWinToolbars.UltraToolbar GetToolbar(string key);
        Infragistics.Win.UltraWinToolbars.PopupMenuTool GetPopupTool(string key);
    }

    public interface IQualTool
    {
        string Key { get; set; }
        string ResrcStringBaseName { get; set; }
        /// <summary>
        /// Tells which XML element kind the tool is.
        /// </summary>
        QualToolbarXmlElementNames QualToolbarXmlElementName { get; set; }
        /// <summary>
        /// Caption and Tooltip take a ResourceManager on each call, so the text is looked up in the
        /// resources passed in.
        /// </summary>
        string Caption(ResourceManager resourceManager);
        string Tooltip(ResourceManager resourceManager);
        bool Separator { get; set; }
        bool RootTool { get; set; }
        string Image { get; set; }
        string Shortcut { get; set; }
        string DisplayStyle { get; set; }
        QualToolDisplayStyle ToolDisplayStyle { get; set; }
    }

    public interface IQualToolbar : IQualTool
    {
        string Pane { get; set; }
        int Row { get; set; }
        bool Main { get; set; }
    }
    
    public interface IQualButton : IQualTool
    {
        string InstanceCaption { get; set; }
    }

    public interface IQualComboBox : IQualTool
    {
        int MaxWidth { get; set; }
        int MinWidth { get; set; }
        int Width { get; set; }
    }

    public interface IQualTextBox : IQualTool
    {
        int MaxWidth { get; set; }
        int MinWidth { get; set; }
        int Width { get; set; }
    }

    public interface IQualStateButton : IQualButton
    {
        /// <summary>
        /// Inherits InstanceCaption from IQualButton and adds the on/off state.
        /// </summary>
        bool Checked { get; set; }
    }
}
