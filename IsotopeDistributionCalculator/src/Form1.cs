/*
 * Computes an isotope pattern for the typed formula, charge and ion species, draws it in red with
 * ZedGraph, and fills a grid with each peak's m/z and relative abundances. The pattern is drawn
 * either as a profile curve or as centroid sticks. A spectrum pasted from the clipboard can be
 * overlaid in blue; when both are shown, the isotope heights are rescaled to the matching spectrum
 * peak. Calculate, the style radio buttons, unzoom, paste and clear all end in
 * CalculateIsotopePatternXY, which runs GetPattern, stores m/z ranges in fields, and then calls
 * CalculateCoordinate and PlotGraphDetails, which read those fields. Edits to the charge box go
 * through ProcessIfChargeIsValid and then UpdateIonSpeciesComboBox, which refills the ion list
 * when the charge's sign changes.
 */
namespace IsotopeDistributionCalculator
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Drawing;
  using System.Globalization;
  using System.Reflection;
  using System.Windows.Forms;
  using System.Xml;
  using Agilent.MassSpectrometry.DataAnalysis;
  using IsotopeDistributionCalculator.Properties;
  using ZedGraph;

  /// <summary>
  /// Display an isotope distribution given a molecular formula and ion species
  /// </summary>
  public partial class Form1 : Form
  {
    #region Fields

    /// <summary>
    /// Bound to m_grid in Form1_Load; SetTableGridData points it at a new DataTable after each
    /// calculation.
    /// </summary>
    private BindingSource m_bindingSource = new BindingSource();

    /// <summary>
    /// True when the pasted spectrum is a profile, or when its format node is absent; profile
    /// spectra are drawn as a line, others as sticks.
    /// </summary>
    private bool m_SpectrumProfile = false;

    private MainMenu mainMenu = new MainMenu();

    private MenuItem m_menuExport;
    private MenuItem m_menuFile;

    /// <summary>
    /// Null means no isotope pattern has been plotted; ClearSpectrumImport and CalculateCoordinate
    /// choose their branch from whether this list and m_SpectrumList are null.
    /// </summary>
    private PointPairList m_IsotopeDistributionList;
    /// <summary>
    /// Null means no pasted spectrum; it is built from m_xSpectrum and m_ySpectrum.
    /// </summary>
    private PointPairList m_SpectrumList;

    /// <summary>
    /// Raw pasted spectrum, with y as a percent of the clipboard's YMax; the stick plot and both
    /// findSpectrumPeakInRange overloads read these arrays.
    /// </summary>
    private double[] m_xSpectrum;
    private double[] m_ySpectrum;

    /// <summary>
    /// Arrays behind the isotope trace: profile samples in Gaussian mode, one entry per peak in
    /// centroid mode; ScaleIsotopeDistributionYAxis rescales the y array in step with the point
    /// list.
    /// </summary>
    private double[] m_xIsotopeDistributionList;
    private double[] m_yIsotopeDistributionList;

    /// <summary>
    /// Isotope peaks keyed by height in ascending order; if two peaks share a height, only the
    /// first one is kept.
    /// </summary>
    private SortedDictionary<double, SpectralPeak> m_IsotopeDistributionPeaks_Sorted = new SortedDictionary<double, SpectralPeak>();

    /// <summary>
    /// Full profile span: starting m/z up to start plus sample count times step.
    /// </summary>
    private double m_xMinIsotopeProfile;
    private double m_xMaxIsotopeProfile;
    /// <summary>
    /// Centroid m/z of the first and the last peak of the pattern.
    /// </summary>
    private double m_xMinIsotopeCentroid;
    private double m_xMaxIsotopeCentroid;
    /// <summary>
    /// Profile span trimmed to the non-zero samples, widened by one sample on each side; used as
    /// the autozoom x range when a spectrum is shown.
    /// </summary>
    private double m_xMinIsotopeProfilNonZero;
    private double m_xMaxIsotopeProfilNonZero;

    /// <summary>
    /// Distance from the profile start to the first centroid, used as the half-width of the search
    /// window around each isotope peak.
    /// </summary>
    private double m_xCalculatedPeakHalfWidth;

    private string m_path = string.Empty;
    /// <summary>
    /// Only appended to the title when there are no points; ClearSpectrumImport resets it.
    /// </summary>
    private string m_spectrumFileName = string.Empty;

    /// <summary>
    /// Templates for the ion species combo box; an entry's index in its list equals its item index
    /// in cboIons, because the box is filled in list order.
    /// </summary>
    private List<ISpeciesDefinition> m_posSpeciesList;
    private List<ISpeciesDefinition> m_negSpeciesList;

    /// <summary>
    /// Charge for which cboIons was last filled; only the sign of the new charge compared with this
    /// one decides whether the list is rebuilt.
    /// </summary>
    private int m_previousCharge;
    /// <summary>
    /// Point count from the most recent PlotGraph call; PlotGraphDetails uses it to choose between
    /// its data and no-data branches.
    /// </summary>
    private int m_numPoints;

    /// <summary>
    /// Caption captured at construction; findSpectrumPeakInRange writes it back on every call.
    /// </summary>
    private string m_FormText;

    // Last curve added to the graph
    private LineItem m_CurrentCurve;

    #endregion

    #region Constructor
    /// <summary>
    /// Initializes a new instance of the Form1 class
    /// </summary>
    public Form1()
    {
      m_bindingSource = new BindingSource();

      // The controls must exist before any of the calls below read or change them.
      InitializeComponent();
      DisplayTextForControls();
      // The species lists are not built until UpdateSpeciesLists below, so this call relies on the
      // starting charge text being zero or unparsable, which disables and empties cboIons.
      UpdateIonSpeciesComboBox();
      EnableEventHandler();
      CreateMenu();
      CreateStatusBar();
      // Must run before any nonzero charge reaches UpdateIonSpeciesComboBox, which iterates these
      // lists.
      UpdateSpeciesLists();

      m_FormText = this.Text;

      this.btnUnzoomAll.Enabled = false;

      // Stores the starting charge so that later sign changes are measured against it;
      // Convert.ToInt32 throws if this text is not an integer.
      m_previousCharge = Convert.ToInt32(cboCharge.Text, CultureInfo.CurrentUICulture);

      // Set Icon
      object calculatorIcon = BaseUtilities.GetResourceObjectForAssembly(Assembly.GetExecutingAssembly(), @"CalculatorIcon", false);
      // The resource object is cast directly, so it has to be an Icon.
      this.Icon = (Icon)calculatorIcon;
    }

    #endregion

    #region Methods

#pragma warning disable 1591

    /// <summary>
    /// Builds the positive and negative ion species lists. The order of entries sets their
    /// positions in cboIons, and entry 1 of each list is the default selection.
    /// </summary>
    private void UpdateSpeciesLists()
    {
      PSetMassHunterProcessing psettings = new PSetMassHunterProcessing();

      // m_posCbo-> "neutrual M,  hydrogen, Li, Na, K, NH4 "
      m_posSpeciesList = new List<ISpeciesDefinition>();
      // Entry 0 has an empty modifier formula and a modifier count of zero.
      m_posSpeciesList.Add(new SpeciesDefinition(1, -1, 0, "", true));
      m_posSpeciesList.Add(new SpeciesDefinition(1, -1, 1, "H", true));
      m_posSpeciesList.Add(new SpeciesDefinition(1, -1, 1, "Li", true));
      m_posSpeciesList.Add(new SpeciesDefinition(1, -1, 1, "Na", true));
      m_posSpeciesList.Add(new SpeciesDefinition(1, -1, 1, "K", true));
      m_posSpeciesList.Add(new SpeciesDefinition(1, -1, 1, "NH4", true));

      // m_negCbo ->"neutrual M, hydrogen, Cl, Br, HCOO, CH3COO"
      m_negSpeciesList = new List<ISpeciesDefinition>();
      m_negSpeciesList.Add(new SpeciesDefinition(1, 1, 0, "", true));
      // Negative modifier count: GetPattern checks that the formula holds enough atoms of this
      // element before it subtracts them.
      m_negSpeciesList.Add(new SpeciesDefinition(1, 1, -1, "H", true));
      m_negSpeciesList.Add(new SpeciesDefinition(1, 1, 1, "Cl", true));
      m_negSpeciesList.Add(new SpeciesDefinition(1, 1, 1, "Br", false));
      m_negSpeciesList.Add(new SpeciesDefinition(1, 1, 1, "HCOO", false));
      m_negSpeciesList.Add(new SpeciesDefinition(1, 1, 1, "CH3COO", false));
    }

    /// <summary>
    /// Method to enable the event handler
    /// </summary>
    private void EnableEventHandler()
    {
      // Only the Gaussian button is wired; both buttons sit in groupBox5, so checking either one
      // unchecks the other and raises this same event.
      this.rbIsotopeGaussian.CheckedChanged += new System.EventHandler(this.linestyle_Isotope_CheckedChanged);
      this.GraphControl.KeyUp += new KeyEventHandler(GraphControl_KeyUp);
    }

    /// <summary>
    /// Delete drops the pasted spectrum and replots; Ctrl+V pastes a spectrum. These keys work only
    /// while the graph has focus, and every key is marked handled.
    /// </summary>
    private void GraphControl_KeyUp(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Delete)
      {
        ClearSpectrumImport(true);
      }
      else if (e.KeyCode == Keys.V && e.Control)
      {
        ImportSpectrum();
      }
      e.Handled = true;
    }

    /// <summary>
    /// To implement whenever the gaussian or centroid radiobutton is chnaged
    /// </summary>
    private void linestyle_Isotope_CheckedChanged(object sender, EventArgs e)
    {
      // Any replot makes the unzoom button useful, so it is enabled here.
      this.btnUnzoomAll.Enabled = true;

      // Removes the old traces, then recomputes the pattern in the newly chosen style and zooms to
      // it.
      GraphPane myPane = GraphControl.GraphPane;
      if (myPane.CurveList.Count > 0)
      {
        // clear the plot
        myPane.CurveList.Clear();
      }

      // update data and plot chart
      CalculateIsotopePatternXY(true);
    }

    /// <summary>
    /// Update the species displayed in the ion species list.
    /// </summary>
    public void UpdateIonSpeciesComboBox()
    {
      // A lone "-" counts as -1, so typing a minus sign switches to the negative list at once; any
      // other unparsable text counts as 0, which disables the list.
      int charge;
      try
      {
        charge = System.Convert.ToInt32(this.cboCharge.Text, CultureInfo.CurrentUICulture);
      }
      catch (FormatException)
      {
        if (this.cboCharge.Text == "-")
        {
          charge = -1;
        }
        else
        {
          charge = 0;
        }
      }

      // The list is rebuilt only when the sign changes. For example, going from +1 to +3 matches
      // no branch, so the selected species and m_previousCharge both stay as they are.
      if (charge == 0)
      {
        this.cboIons.Enabled = false;
        this.cboIons.Items.Clear();
        m_previousCharge = charge;
      }
      else if (charge > 0 && m_previousCharge <= 0)
      {
        this.cboIons.Enabled = true;
        this.cboIons.Items.Clear();
        m_previousCharge = charge;

        // Fill ion species list
        foreach (ISpeciesDefinition species in m_posSpeciesList)
        {
          string shortHandFormula = species.ShorthandSpeciesFormula;
          // The shorthand "M*+" is shown as "M+".
          if (shortHandFormula == "M*+") shortHandFormula = "M+";
          this.cboIons.Items.Add(shortHandFormula);
        }
        // Selects entry 1 of the freshly filled list.
        this.cboIons.SelectedIndex = 1;
      }
      // A separate if rather than else-if; since a negative charge cannot match the branches
      // above, the effect is the same.
      if (charge < 0 && m_previousCharge >= 0)
      {
        this.cboIons.Enabled = true;
        this.cboIons.Items.Clear();
        m_previousCharge = charge;

        // Fill ion species list
        foreach (ISpeciesDefinition species in m_negSpeciesList)
        {
          string shortHandFormula = species.ShorthandSpeciesFormula;
          // The shorthand "M*-" is shown as "M-".
          if (shortHandFormula == "M*-") shortHandFormula = "M-";
          this.cboIons.Items.Add(shortHandFormula);
        }
        this.cboIons.SelectedIndex = 1;
      }
    }

    /// <summary>
    /// Display the text for the controls.
    /// </summary>
    public void DisplayTextForControls()
    {
    }
    #endregion

    #region Menu Methods
    /// <summary>
    /// Method to design the menu bar
    /// </summary>
    private void CreateMenu()
    {
      // File comes before Help because menu items appear in the order they are added.
      this.CreateFileMenu();
      this.CreateHelpMenu();

      // Assign the Main Menu to the form
      this.Menu = this.mainMenu;
    }

    private void CreateStatusBar()
    {
      // Shows the ready text from the resources.
      this.toolStripStatusLabel1.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Ready", true);
    }

    /// <summary>
    /// Method to create the help menu
    /// </summary>
    private void CreateHelpMenu()
    {
      // Add Help Menu
      MenuItem helpMenu = this.mainMenu.MenuItems.Add(BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Help", true));

      // Create Sub Menu Help->About
      helpMenu.MenuItems.Add(new MenuItem(BaseUtilities.GetResourceString("IsotopeDistributionCalculator_About", true), new System.EventHandler(FileAbout_Clicked), Shortcut.CtrlA));
    }

    /// <summary>
    /// Method to create the file menu
    /// </summary>
    private void CreateFileMenu()
    {
      // Add First Menu
      MenuItem fileMenu = this.mainMenu.MenuItems.Add(BaseUtilities.GetResourceString("IsotopeDistributionCalculator_File", true));
      // Kept in a field so other code can reach the File menu.
      m_menuFile = fileMenu;

      // No shortcut key; Ctrl+V pasting works only through GraphControl_KeyUp.
      fileMenu.MenuItems.Add(new MenuItem("Paste Spectrum", new System.EventHandler(FileImport_Clicked), Shortcut.None));
      fileMenu.MenuItems.Add(new MenuItem("Clear Spectrum", new System.EventHandler(FileClearImport_Clicked), Shortcut.None));
      // Ctrl+X closes the form.
      fileMenu.MenuItems.Add(new MenuItem(BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Exit", true), new System.EventHandler(FileExit_Clicked), Shortcut.CtrlX));
    }

    private void FileExit_Clicked(object sender, EventArgs e)
    {
      this.Close();
    }

    private void FileClearImport_Clicked(object sender, EventArgs e)
    {
      ClearSpectrumImport(true);
    }

    /// <summary>
    /// Drops the pasted spectrum and always clears the file name. With a spectrum only, it clears
    /// the graph; with both traces, it replots the isotope trace without autozoom when plot is
    /// true. If no spectrum is loaded, nothing else changes, and m_xSpectrum and m_ySpectrum are
    /// left as they are.
    /// </summary>
    private void ClearSpectrumImport(bool plot)
    {
      m_spectrumFileName = string.Empty;
      if (m_SpectrumList != null && m_IsotopeDistributionList == null)
      {
        m_SpectrumList = null;
        GraphPane myPane = GraphControl.GraphPane;
        if (myPane.CurveList.Count > 0)
        {
          myPane.CurveList.Clear();
          GraphControl.Refresh();
        }
      }
      else if (m_IsotopeDistributionList != null && m_SpectrumList != null)
      {
        m_SpectrumList = null;
        // ImportSpectrum passes false here, because it replots after it loads the new data.
        if (plot)
        {
          CalculateIsotopePatternXY(false);
        }
      }
    }

    /// <summary>
    /// Method to paste a spectrum from the clipboard
    /// </summary>
    private void FileImport_Clicked(object sender, EventArgs e)
    {
      ImportSpectrum();
    }

    /// <summary>
    /// Method to open the about box
    /// </summary>
    private void FileAbout_Clicked(object sender, EventArgs e)
    {
      AboutBox myBox = new AboutBox();
      myBox.ShowDialog();
    }

    /// <summary>
    /// Reads a spectrum from the clipboard's "MH_QUAL_SPECTRA_XML" text format into m_xSpectrum and
    /// m_ySpectrum, then recomputes and replots the isotope pattern zoomed to it. Without that
    /// format the arrays end up empty, and m_SpectrumList becomes null.
    /// </summary>
    private void ImportSpectrum()
    {
      ClearSpectrumImport(false);

      List<double> xSpectrum = new List<double>();
      List<double> ySpectrum = new List<double>();

      IDataObject dataObject = Clipboard.GetDataObject();
      if (dataObject != null && dataObject.GetDataPresent("MH_QUAL_SPECTRA_XML"))
      {
        XmlDocument xmlDoc = new XmlDocument();
        // With a null resolver, loading the XML does not fetch external DTDs or entities.
        xmlDoc.XmlResolver = null;

        XmlNodeList detailsNodes;
        string xmlSubSpectra = "";

        m_SpectrumProfile = false;

        xmlSubSpectra = (string)dataObject.GetData("MH_QUAL_SPECTRA_XML");

        // Drops any text before the root element, so LoadXml starts at the root element.
        int indexOffset = xmlSubSpectra.IndexOf("<MH_QUAL_SPECTRA_XML>");
        xmlSubSpectra = xmlSubSpectra.Remove(0, indexOffset);

        xmlDoc.LoadXml(xmlSubSpectra);

        detailsNodes = xmlDoc.GetElementsByTagName("details");
        // Only the first details element is read.
        XmlNode rootNode = detailsNodes[0];

        if (rootNode == null)
        {
          MessageBox.Show("No spectrum nodes found in XML data");
          return;
        }

        double yMax = 0;

        // retrieve spectrum format
        XmlNode msStorageFormatNode = rootNode.SelectSingleNode(".//MSStorageFormat");
        // A missing storage-format node is treated the same as a profile spectrum.
        if (msStorageFormatNode == null || msStorageFormatNode.FirstChild.Value.ToString() == "ProfileSpectrum")
        {
          m_SpectrumProfile = true;
        }

        XmlNode IFxDataNode = rootNode.SelectSingleNode(".//IFxData");
        // Each d element is one point, and its attributes are read by position below, not by name.
        XmlNodeList IFxDataDNodes = IFxDataNode.SelectNodes(".//d");
        
        if (IFxDataDNodes.Count == 0)
        {
          MessageBox.Show("No points in Spectrum");
          return;
        }

        // retrieve max intensity
        XmlNode yMaxNode = rootNode.SelectSingleNode(".//YMax");
        if (yMaxNode != null)
        {
          yMax = Convert.ToDouble(yMaxNode.FirstChild.Value);
        }
        // A zero or missing YMax would cause a division by zero in the normalisation, so the
        // import stops here.
        if (yMax == 0)
        {
          MessageBox.Show("No yMax point in Spectrum");
          return;
        }

        foreach (XmlNode item in IFxDataDNodes)
        {
          XmlAttributeCollection myColl = item.Attributes;
          // grab XY values of spectrum
          xSpectrum.Add(Convert.ToDouble(myColl[1].Value));
          // Normalised to percent of YMax; for example, a height of 5000 with YMax 20000 is stored
          // as 25.
          ySpectrum.Add(Convert.ToDouble(myColl[2].Value) / yMax * 100);
        }
      }

      // If the clipboard has no spectrum format, these arrays are empty. PlotGraph then returns
      // null.
      m_xSpectrum = xSpectrum.ToArray();
      m_ySpectrum = ySpectrum.ToArray();

      if (m_SpectrumList != null)
      {
        // Empty the point list
        m_SpectrumList.Clear();
      }
      // Has to run before CalculateIsotopePatternXY, which draws whatever m_SpectrumList holds; if
      // the formula box is empty, that call only shows a message and the spectrum is not drawn.
      m_SpectrumList = PlotGraph(m_xSpectrum, m_ySpectrum);
      CalculateIsotopePatternXY(true);
    }

    /// <summary>
    /// Pairs each y with its x, or with its 1-based index when xValuesArray is null. The y values
    /// are narrowed to float before they are stored. Returns null when there are no points, and
    /// sets m_numPoints as a side effect.
    /// </summary>
    private PointPairList PlotGraph(double[] xValuesArray, float[] yValuesArray)
    {
      // Get Number of Points
      m_numPoints = yValuesArray.Length;

      // Create the List Object
      PointPairList myPointList = null;

      //Spectrum values
      if (m_numPoints > 0)
      {
        myPointList = new PointPairList();
        for (int i = 0; i < m_numPoints; i++)
        {
          double xValue = i + 1;
          if (xValuesArray != null) xValue = xValuesArray[i];

          float yValue = (float)yValuesArray[i];
          myPointList.Add(xValue, yValue);
        }
      }
      return myPointList;
    }

    /// <summary>
    /// Same pairing as the float overload, keeping y as double. It returns null for zero points,
    /// and the m_numPoints it sets here is read later by PlotGraphDetails.
    /// </summary>
    private PointPairList PlotGraph(double[] xValuesArray, double[] yValuesArray)
    {
      // Get Number of Points
      m_numPoints = yValuesArray.Length;

      // Create the List Object
      PointPairList myPointList = null;

      //Spectrum values
      if (m_numPoints > 0) myPointList = new PointPairList();
      for (int i = 0; i < m_numPoints; i++)
      {
        double xValue = i + 1;
        if (xValuesArray != null) xValue = xValuesArray[i];

        double yValue = (double)yValuesArray[i];
        myPointList.Add(xValue, yValue);
      }
      return myPointList;
    }

    /// <summary>
    /// Finds the bounding box of the list. A null or empty list leaves the sentinels in place: xMin
    /// and yMin at double.MaxValue, xMax and yMax at double.MinValue.
    /// </summary>
    private void CalculateMinMaxXY(PointPairList list, out double xMin, out double xMax, out double yMin, out double yMax)
    {
      xMin = double.MaxValue;
      xMax = double.MinValue;
      yMin = double.MaxValue;
      yMax = double.MinValue;

      if (list != null)
      {
        for (int k = 0; k < list.Count; k++)
        {
          if (list[k].X < xMin)
          {
            xMin = list[k].X;
          }
          if (list[k].X > xMax)
          {
            xMax = list[k].X;
          }
          if (list[k].Y < yMin)
          {
            yMin = list[k].Y;
          }
          if (list[k].Y > yMax)
          {
            yMax = list[k].Y;
          }
        }
      }
    }

    /// <summary>
    /// Replaces every trace with the spectrum in blue and then the isotope pattern in red, so the
    /// pattern is drawn on top. It then sets padded axis limits and redraws. m_numPoints comes from
    /// the last PlotGraph call, which is the isotope one in CalculateIsotopePatternXY.
    /// </summary>
    private void PlotGraphDetails(string plottitle, string xAxisTitle, string yAxisTitle, double xMin, double xMax, double yMin, double yMax)
    {
      // If there is data, then plot it
      if (m_numPoints > 0)
      {
        // Autoscaling Axis to fit data in real time
        GraphControl.IsAutoScrollRange = true;
        // Sranlling
        GraphControl.IsShowHScrollBar = true;
        // Turns on horizontal panning and the horizontal scroll bar once there is data to scroll.
        GraphControl.IsEnableHPan = true;

        // Let's create a graph pane where the master graph will reside
        GraphPane myPane = GraphControl.GraphPane;

        // Set the Pane Title
        myPane.Title.Text = plottitle;

        // Setting the names of the Axes
        myPane.XAxis.Title.Text = xAxisTitle;
        myPane.YAxis.Title.Text = yAxisTitle;

        // Clear the Graph
        if (myPane.CurveList.Count > 0)
        {
          myPane.CurveList.Clear();
        }

        if (m_SpectrumList != null)
        {
          // Create a trace
          if (m_SpectrumProfile)
          {
            m_CurrentCurve = myPane.AddCurve("", m_SpectrumList, Color.Blue, SymbolType.None);
          }
          else
          {
            // Stick traces are built from the raw arrays rather than from the point list.
            m_CurrentCurve = myPane.AddStick("", m_xSpectrum, m_ySpectrum, Color.Blue);
          }
        }

        if (m_IsotopeDistributionList != null)
        {
          // Create a trace
          if (rbIsotopeGaussian.Checked)
          {
            m_CurrentCurve = myPane.AddCurve("", m_IsotopeDistributionList, Color.Red, SymbolType.None);
          }
          else
          {
            m_CurrentCurve = myPane.AddStick("", m_xIsotopeDistributionList, m_yIsotopeDistributionList, Color.Red);
          }
        }

        double xmin = xMin;
        double xmax = xMax;
        // Pads the x range by 1% on each side and clamps the lower end at 0. For example, 100 to
        // 110 becomes 99.9 to 110.1.
        double dx = (xmax - xmin);
        double x1 = xmin - 0.01 * dx;
        double x2 = xmax + 0.01 * dx;
        if (x1 < 0)
        {
          x1 = 0;
        }
        myPane.XAxis.Scale.Min = x1;
        myPane.XAxis.Scale.Max = x2;

        // Pads the y range by 1% of its span; for example, 0 to 100 becomes -1 to 101, plus the
        // extra 0.02 below.
        double y1 = yMin - 0.01 * (yMax - yMin);
        double y2 = yMax + 0.01 * (yMax - yMin);

        // A flat range would give a zero-height axis, so the limits are spread by 1% of the value;
        // for example, 50 and 50 become 49.5 and 50.5.
        if (y1 == y2)
        {
          y1 = 0.99 * y1;
          y2 = 1.01 * y2;
        }

        myPane.YAxis.Scale.Min = y1;
        myPane.YAxis.Scale.Max = y2 + 0.02;
      }
      else //no data
      {
        // Both lists are replaced by lists holding a single (0, 0) point, so later calls see them
        // as non-null. The fixed -1 to 1 axes below frame that point.
        m_IsotopeDistributionList = new PointPairList();
        m_IsotopeDistributionList.Add(0, 0);

        m_SpectrumList = new PointPairList();
        m_SpectrumList.Add(0, 0);

        GraphPane myPane = GraphControl.GraphPane;
        myPane.Title.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_NoPnt", true) + " - " + m_spectrumFileName;
        myPane.XAxis.Title.Text = xAxisTitle;
        myPane.YAxis.Title.Text = yAxisTitle;

        if (myPane.CurveList.Count > 0)
        {
          myPane.CurveList.Clear();
        }

        if (m_SpectrumList != null)
        {
          // Create a trace
          if (m_SpectrumProfile)
          {
            m_CurrentCurve = myPane.AddCurve("", m_SpectrumList, Color.Blue, SymbolType.None);
          }
          else
          {
            m_CurrentCurve = myPane.AddStick("", m_xSpectrum, m_ySpectrum, Color.Blue);
          }
        }

        if (m_IsotopeDistributionList != null)
        {
          // Create a trace
          if (rbIsotopeGaussian.Checked)
          {
            m_CurrentCurve = myPane.AddCurve("", m_IsotopeDistributionList, Color.Red, SymbolType.None);
          }
          else
          {
            m_CurrentCurve = myPane.AddStick("", m_xIsotopeDistributionList, m_yIsotopeDistributionList, Color.Red);
          }
        }

        myPane.XAxis.Scale.Min = -1;
        myPane.XAxis.Scale.Max = 1;
        myPane.YAxis.Scale.Min = -1;
        myPane.YAxis.Scale.Max = 1;
      }

      Font myNewFont = GraphControl.Font;

      // Show the axis
      GraphControl.AxisChange();
      // Refresh the form
      GraphControl.Refresh();

      // Change the Status panel caption
      this.toolStripStatusLabel1.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Plot", true);
    }

    /// <summary>
    /// ZoomOutAll undoes every stored zoom step on the pane.
    /// </summary>
    private void GraphControl_DoubleClick(object sender, EventArgs e)
    {
      GraphPane myPane = GraphControl.GraphPane;

      GraphControl.ZoomOutAll(myPane);
    }

    private void Form1_Load(object sender, EventArgs e)
    {
      // Set graph width
      Size mySize = this.Size;
      this.GraphControl.Width = mySize.Width;
      this.GraphControl.Refresh();

      // The grid is bound here; SetTableGridData binds it again after each calculation.
      m_grid.DataSource = m_bindingSource;
    }

    private void Form1_Resize(object sender, EventArgs e)
    {
      Size mySize = this.Size;
      GraphControl.Width = mySize.Width;
      // The graph takes the form's height minus 550 pixels; for example, an 800-pixel-tall form
      // gives a 250-pixel graph.
      GraphControl.Height = mySize.Height - 550;

      // Suitable text size for graphs
      GraphControl.Font = new Font(GraphControl.Font.Name, 7.0f, GraphControl.Font.Style);
      // The pane's titles and scale labels are fixed at 8 points.
      GraphPane myPane = GraphControl.GraphPane;
      myPane.Title.FontSpec.Size = 8;
      XAxis myXAxis = myPane.XAxis;
      myXAxis.Title.FontSpec.Size = 8;
      myXAxis.Scale.FontSpec.Size = 8;
      YAxis myYAxis = myPane.YAxis;
      myYAxis.Title.FontSpec.Size = 8;
      myYAxis.Scale.FontSpec.Size = 8;

      GraphControl.Refresh();
    }

    private void btnCalculate_Click(object sender, EventArgs e)
    {
      // Enables unzoom, since after this click there is a pattern to zoom back out to.
      this.btnUnzoomAll.Enabled = true;

      CalculateIsotopePatternXY(true);
    }

    /// <summary>
    /// Computes the pattern, stores its m/z ranges and plot arrays in fields, and then plots and
    /// fills the grid. CalculateCoordinate reads the fields set here, so they must be assigned
    /// before it runs. Any exception, such as non-numeric width text, is shown in a message box and
    /// the previous plot is kept.
    /// </summary>
    private void CalculateIsotopePatternXY(bool autozoomToIsotopeDistribution)
    {
      try
      {
        string title;
        IsotopePattern pattern = GetPattern(out title);

        if (pattern == null)
        {
          // GetPattern returns null with the reason in title.
          MessageBox.Show(title);
          return;
        }

        // Must run before CalculateCoordinate, because DetermineYMaxScalingFactor walks the sorted
        // peaks.
        SortIsotopePeaks(pattern);

        // find min max for Isotope Profile
        m_xMinIsotopeProfile = pattern.ProfileSpectrumStartingMZ;
        // End equals start plus sample count times step; for example, start 500 with 1000 samples
        // of 0.01 ends at 510, one step past the last sample.
        m_xMaxIsotopeProfile = pattern.ProfileSpectrumStartingMZ + pattern.ProfileSpectrumData.Length * pattern.ProfileSpectrumDeltaMZ;

        // find min max for Isotope Centroid
        m_xCalculatedPeakHalfWidth = pattern.Peaks[0].CentroidMZ - m_xMinIsotopeProfile;
        m_xMinIsotopeCentroid = pattern.Peaks[0].CentroidMZ;
        m_xMaxIsotopeCentroid = pattern.Peaks[pattern.Peaks.Length - 1].CentroidMZ;

        // find min max non-zero for Isotope Profile
        m_xMinIsotopeProfilNonZero = m_xMinIsotopeProfile;
        for (int i = 0; i < pattern.ProfileSpectrumData.Length; i++)
        {
          double item = pattern.ProfileSpectrumData[i];
          if (item > 0)
          {
            // Steps back one sample so the zero just before the first rise is included; if sample
            // 20 is the first positive one, the range starts at sample 19.
            if (i > 0) i--;
            m_xMinIsotopeProfilNonZero = pattern.ProfileSpectrumStartingMZ + i * pattern.ProfileSpectrumDeltaMZ;
            break;
          }
        }
        m_xMaxIsotopeProfilNonZero = m_xMaxIsotopeProfile;
        for (int i = pattern.ProfileSpectrumData.Length - 1; i >= 0; i--)
        {
          double item = pattern.ProfileSpectrumData[i];
          if (item > 0)
          {
            // Steps forward one sample, past the last positive sample, for the same reason on the
            // falling side.
            i++;
            m_xMaxIsotopeProfilNonZero = pattern.ProfileSpectrumStartingMZ + i * pattern.ProfileSpectrumDeltaMZ;
            break;
          }
        }

        if (m_IsotopeDistributionList != null)
        {
          // Empty the point list
          m_IsotopeDistributionList.Clear();
        }
        // Gaussian mode plots every profile sample against its m/z; centroid mode plots one stick
        // per peak.
        if (rbIsotopeGaussian.Checked)
        {
          double[] gaussianY = pattern.ProfileSpectrumData;
          // calculate list of double: m_xIsotopeDistributionList[i]=m_StartingPoint + delta*i
          double profileSpectrumStart = pattern.ProfileSpectrumStartingMZ;
          double delta = pattern.ProfileSpectrumDeltaMZ;
          m_xIsotopeDistributionList = new double[gaussianY.Length];
          for (int i = 0; i < m_xIsotopeDistributionList.Length; i++)
          {
            m_xIsotopeDistributionList[i] = (profileSpectrumStart + i * delta);
          }
          m_yIsotopeDistributionList = gaussianY;
        }
        else
        {
          int i = 0;
          double[] centroidY = new double[pattern.Peaks.Length];
          m_xIsotopeDistributionList = new double[pattern.Peaks.Length];
          foreach (var item in pattern.Peaks)
          {
            centroidY[i] = Convert.ToDouble(item.Height);
            m_xIsotopeDistributionList[i] = item.CentroidMZ;
            i++;
          }
          m_yIsotopeDistributionList = centroidY;
        }
        // Uses the double overload, which also resets m_numPoints to the isotope point count.
        m_IsotopeDistributionList = PlotGraph(m_xIsotopeDistributionList, m_yIsotopeDistributionList);

        CalculateCoordinate(title, Resources.IsotopeDistributionCalculator_Mz, Resources.IsotopeDistributionCalculator_Abundance, autozoomToIsotopeDistribution);

        // The grid lists the peaks in the pattern's own order, not in height order.
        this.SetTableGridData(pattern.Peaks);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK);
      }
    }

    private void SortIsotopePeaks(IsotopePattern pattern)
    {
      // Rebuilt from scratch on every calculation; a later peak that has the same height as an
      // earlier one is skipped, so it is not used for scaling.
      m_IsotopeDistributionPeaks_Sorted.Clear();
      foreach (SpectralPeak newPeak in pattern.Peaks)
      {
        if (!m_IsotopeDistributionPeaks_Sorted.ContainsKey((double)newPeak.Height))
        {
          m_IsotopeDistributionPeaks_Sorted.Add((double)newPeak.Height, newPeak);
        }
      }
    }

    /// <summary>
    /// Validates the inputs and runs MSCalculator. On any input problem it returns null with a
    /// message in title; on success, title is the compact formula followed by the first peak's m/z.
    /// </summary>
    private IsotopePattern GetPattern(out string title)
    {
      // First we make sure that the string is compacted, because the MSCalculator
      // expects a compact string
      string compactFormula = Molecule.CompactFormula(this.txtFormula.Text);

      // If up at this point the string is empty or null, we give up
      if ((compactFormula == null) || (compactFormula.Length == 0))
      {
        title = Resources.IsotopeDistributionCalculator_NoFormula;
        return null;
      }
      // Otherwise, we spacify the formula
      this.txtFormula.Text = Molecule.SpacedFormula(compactFormula);

      MyPeakWidthModel widthModel = new MyPeakWidthModel();
      widthModel.ConstantFwhm = this.rbFWHM.Checked;
      // Both width boxes are parsed whichever mode is selected, so both must hold numbers, or the
      // caller reports a format error.
      widthModel.Fwhm = System.Convert.ToDouble(this.txtFWHM.Text, CultureInfo.CurrentUICulture);
      widthModel.Rp = System.Convert.ToDouble(this.txtResolvingPower.Text, CultureInfo.CurrentUICulture);

      int charge = System.Convert.ToInt32(this.cboCharge.Text, CultureInfo.CurrentUICulture);
      // A default species is used for charge 0; cboIons is empty and disabled then.
      ISpeciesDefinition species = new SpeciesDefinition();

      if (charge != 0)
      {
        try
        {
          if (charge > 0)
          {
            // Cloned before the counts are changed below. A SelectedIndex of -1 throws, and the
            // catch reports that no ion species is selected.
            species = m_posSpeciesList[cboIons.SelectedIndex].Clone();
          }
          else
          {
            species = m_negSpeciesList[cboIons.SelectedIndex].Clone();
          }
        }
        catch (Exception)
        {
          title = Resources.IsotopeDistributionCalculator_SelectIonSpecies;
          return null;
        }

        // ElectronCount is minus the charge; for example, charge +2 gives -2.
        species.ElectronCount = -charge;
        if (species.ModifierCount != 0)
        {
          // Scales the modifier by the size of the charge; for example, a count of 1 at charge +2
          // becomes 2, and -1 at charge -3 becomes -3.
          species.ModifierCount *= Math.Abs(charge);
        }

        // When atoms are subtracted, the formula must contain enough of them. Subtracting 3 H from
        // C2H6O passes, while subtracting 1 H from CO2 returns the message below.
        if (species.ModifierCount < 0)
        {
          Molecule mHMolecule = Molecule.Parse(compactFormula);
          int atomCount = mHMolecule.GetAtomCountOf(species.ModifierFormula);
          if (atomCount < Math.Abs(species.ModifierCount))
          {
            title = string.Format("Cannot subtract {0} atoms of {1} from the neutral formula {2}", Math.Abs(species.ModifierCount), species.ModifierFormula, compactFormula);
            return null;
          }
        }
      }

      IsotopePattern pattern = MSCalculator.CalculateIsotopePattern(compactFormula, species, widthModel);

      // Update title
      double firstPeakMz = pattern.Peaks[0].CentroidMZ;

      // Six decimals of the first peak's m/z are appended to the formula in the title.
      title = string.Format(CultureInfo.CurrentUICulture, "{0} ({1:F6})", compactFormula, firstPeakMz);

      return pattern;
    }

    /// <summary>
    /// Chooses the axis range. With autozoom and both traces, x is the trimmed non-zero profile
    /// span and y's top is the tallest spectrum point in that span. Without autozoom, the range is
    /// the union of both bounding boxes. Either trace alone uses its own bounds, with the isotope
    /// trace using the full profile span; with neither, the range is 0 to 100 on both axes.
    /// </summary>
    private void CalculateCoordinate(string plottitle, string xAxisTitle, string yAxisTitle, bool autozoomToIsotopeDistribution)
    {
      double xMin = double.MaxValue;
      double xMax = double.MinValue;
      double yMin = double.MaxValue;
      double yMax = double.MinValue;

      double isotopeDistributionXMin = 0;
      double isotopeDistributionXMax = 0;
      double isotopeDistributionYMin = 0;
      double isotopeDistributionYMax = 0;

      double spectrumXMin = 0;
      double spectrumXMax = 0;
      double spectrumYMin = 0;
      double spectrumYMax = 0;

      if (m_IsotopeDistributionList != null)
      {
        CalculateMinMaxXY(m_IsotopeDistributionList, out isotopeDistributionXMin, out isotopeDistributionXMax, out isotopeDistributionYMin, out isotopeDistributionYMax);
      }
      if (m_SpectrumList != null)
      {
        CalculateMinMaxXY(m_SpectrumList, out spectrumXMin, out spectrumXMax, out spectrumYMin, out spectrumYMax);
      }

      if (autozoomToIsotopeDistribution)
      {
        if (m_IsotopeDistributionList != null && m_SpectrumList != null)
        {
          xMin = m_xMinIsotopeProfilNonZero;
          xMax = m_xMaxIsotopeProfilNonZero;

          double calcYMax;
          // findSpectrumPeakInRange returns false only when no spectrum point reaches the window
          // start, and otherwise its height becomes the top of the y axis.
          bool found = findSpectrumPeakInRange(m_xMinIsotopeProfilNonZero, m_xMaxIsotopeProfilNonZero, out calcYMax);
          if (found)
          {
            yMax = calcYMax;
          }
          else if (isotopeDistributionYMax > spectrumYMax)
          {
            yMax = isotopeDistributionYMax;
          }
          else
          {
            yMax = spectrumYMax;
          }
          // yMin is the smaller of the two minimums, so neither trace's baseline is cut off.
          if (isotopeDistributionYMin < spectrumYMin)
          {
            yMin = isotopeDistributionYMin;
          }
          else
          {
            yMin = spectrumYMin;
          }
        }
        else if (m_IsotopeDistributionList == null && m_SpectrumList != null)
        {
          xMin = spectrumXMin;
          xMax = spectrumXMax;
          yMin = spectrumYMin;
          yMax = spectrumYMax;
        }
        else if (m_IsotopeDistributionList != null && m_SpectrumList == null)
        {
          xMin = m_xMinIsotopeProfile;
          xMax = m_xMaxIsotopeProfile;
          yMin = isotopeDistributionYMin;
          yMax = isotopeDistributionYMax;
        }
        else
        {
          xMin = 0;
          xMax = 100;
          yMin = 0;
          yMax = 100;
        }
      }
      else
      {
        if (m_IsotopeDistributionList != null && m_SpectrumList != null)
        {
          if (isotopeDistributionXMin < spectrumXMin)
          {
            xMin = isotopeDistributionXMin;
          }
          else
          {
            xMin = spectrumXMin;
          }
          if (isotopeDistributionXMax > spectrumXMax)
          {
            xMax = isotopeDistributionXMax;
          }
          else
          {
            xMax = spectrumXMax;
          }
          if (isotopeDistributionYMin < spectrumYMin)
          {
            yMin = isotopeDistributionYMin;
          }
          else
          {
            yMin = spectrumYMin;
          }
          if (isotopeDistributionYMax > spectrumYMax)
          {
            yMax = isotopeDistributionYMax;
          }
          else
          {
            yMax = spectrumYMax;
          }
        }
        else if (m_IsotopeDistributionList == null && m_SpectrumList != null)
        {
          xMin = spectrumXMin;
          xMax = spectrumXMax;
          yMin = spectrumYMin;
          yMax = spectrumYMax;
        }
        else if (m_IsotopeDistributionList != null && m_SpectrumList == null)
        {
          xMin = m_xMinIsotopeProfile;
          xMax = m_xMaxIsotopeProfile;
          yMin = isotopeDistributionYMin;
          yMax = isotopeDistributionYMax;
        }
        else
        {
          xMin = 0;
          xMax = 100;
          yMin = 0;
          yMax = 100;
        }
      }

      // With both traces, each isotope y is rescaled by the matching spectrum height, so the
      // pattern lines up with the measured peaks.
      if (m_SpectrumList != null && m_IsotopeDistributionList != null)
      {
        double scale = DetermineYMaxScalingFactor();
        ScaleIsotopeDistributionYAxis(isotopeDistributionYMin, scale);
      }

      PlotGraphDetails(plottitle, xAxisTitle, yAxisTitle, xMin, xMax, yMin, yMax);
    }

    /// <summary>
    /// Use the spectrum peaks and isotope distribution peaks to determine a good spectrum yMax so that the isotope distribution
    /// will be displayed (scaled) based upon this yMax scaling factor
    /// </summary>
    private double DetermineYMaxScalingFactor()
    {
      // Copies the peaks in ascending height, so the loop below, which walks from the end, starts
      // at the tallest peak.
      int peakCount = m_IsotopeDistributionPeaks_Sorted.Values.Count;
      SpectralPeak[] peaksByHeight = new SpectralPeak[peakCount];
      m_IsotopeDistributionPeaks_Sorted.Values.CopyTo(peaksByHeight, 0);

      // find tallest peak in spectrum from isotope cluster within +- m_xPeakHalfWidth of the centroid,
      // where m_xPeakHalfWidth is the width in m/z used for calculating the isotope distributions
      double spectrumYMax = 0;
      bool found = false;
      // Returns at the first peak whose window the spectrum reaches. If none does, the wider
      // windows below are tried: the span from the first to the last centroid, then the full
      // profile span.
      for (int i = peakCount - 1; i >= 0; i--)
      {
        found = findSpectrumPeakInRange(peaksByHeight[i], m_xCalculatedPeakHalfWidth, out spectrumYMax);
        if (found)
        {
          return (spectrumYMax);
        }
      }
      // if peak not found yet, then find tallest peak in spectrum within the isotope cluster rect. boundary
      if (!found)
      {
        found = findSpectrumPeakInRange(m_xMinIsotopeCentroid, m_xMaxIsotopeCentroid, out spectrumYMax);
        if (found)
        {
          return (spectrumYMax);
        }
      }
      // if peak not found yet, then find tallest peak in spectrum within the isotope profile rect. boundary
      if (!found)
      {
        found = findSpectrumPeakInRange(m_xMinIsotopeProfile, m_xMaxIsotopeProfile, out spectrumYMax);
        if (found)
        {
          return (spectrumYMax);
        }
      }

      // if peak not found yet, then return the spectrum yMax
      double xMin = 0;
      double xMax = 0;
      double yMin = 0;
      double yMax = 0;
      CalculateMinMaxXY(m_SpectrumList, out xMin, out xMax, out yMin, out yMax);
      if (found)
      {
        return yMax;
      }
      // The default scale when no window in the spectrum matched.
      return 100.0;
    }

    private bool findSpectrumPeakInRange(SpectralPeak isotopePeak, double peakHalfWidth, out double foundSpectrumYMax)
    {
      foundSpectrumYMax = 0.0;
      // Window is the centroid plus or minus the half-width; for example, 500.5 with 0.5 gives
      // 500.0 to 501.0.
      double rangeMz1 = isotopePeak.CentroidMZ - peakHalfWidth;
      double rangeMz2 = isotopePeak.CentroidMZ + peakHalfWidth;

      return (findSpectrumPeakInRange(rangeMz1, rangeMz2, out foundSpectrumYMax));
    }

    /// <summary>
    /// Returns the tallest spectrum y between two indices, inclusive. The start index is the first
    /// x at or above rangeStartMz, moved back one unless it is an exact match. The end index is the
    /// first x at or above rangeEndMz, or the last point if none is. It returns false only when no
    /// x reaches rangeStartMz, which includes an empty spectrum.
    /// </summary>
    private bool findSpectrumPeakInRange(double rangeStartMz, double rangeEndMz, out double foundSpectrumYMax)
    {
      foundSpectrumYMax = 0.0;
      // Restores the caption captured at construction.
      this.Text = m_FormText;

      int rangeStartMzIndex = 0;
      bool startFound = false;
      for (int i = 0; i < m_xSpectrum.Length; i++)
      {
        double mzItem = m_xSpectrum[i];
        if (mzItem >= rangeStartMz)
        {
          if (mzItem == rangeStartMz)
          {
            startFound = true;
          }
          else
          {
            // Moves back one so the sample just below the window is included. For example, with x
            // values 499.8, 500.1, 500.6 and 501.2 and the window 500.0 to 501.0, start moves from
            // 1 to 0 and end is 3, so all four points are searched.
            if (i > 0) i--;
            startFound = true;
          }
          rangeStartMzIndex = i;
          break;
        }
      }

      int rangeEndMzIndex = 0;
      bool endFound = false;
      for (int i = 0; i < m_xSpectrum.Length; i++)
      {
        double mzItem = m_xSpectrum[i];
        if (mzItem >= rangeEndMz)
        {
          if (mzItem == rangeEndMz)
          {
            endFound = true;
          }
          else
          {
            endFound = true;
          }
          rangeEndMzIndex = i;
          break;
        }
      }

      if (!startFound && !endFound)
      {
        return false;
      }
      else if (!startFound && endFound != false)
      {
        rangeStartMzIndex = 0;
      }
      else if (startFound && !endFound)
      {
        double mzEnd = m_xSpectrum[m_xSpectrum.Length - 1];
        rangeEndMzIndex = m_xSpectrum.Length - 1;
      }
      if (rangeStartMzIndex >= m_xSpectrum.Length)
      {
        rangeStartMzIndex = 0;
      }
      if (rangeEndMzIndex >= m_xSpectrum.Length)
      {
        rangeEndMzIndex = m_xSpectrum.Length - 1;
      }
      // Keeps the start index at or below the end index so the loop below always has a valid
      // range.
      if (rangeStartMzIndex > rangeEndMzIndex)
      {
        rangeStartMzIndex = rangeEndMzIndex;
      }

      // Starts at 0, so a window with only negative heights reports 0.
      double maxY = 0;
      for (int ix = rangeStartMzIndex; ix <= rangeEndMzIndex && ix < m_xSpectrum.Length; ix++)
      {
        if (m_ySpectrum[ix] > maxY)
        {
          maxY = m_ySpectrum[ix];
        }
      }

      foundSpectrumYMax = maxY;

      return true;
    }

    /// <summary>
    /// Replaces each isotope y with (y + yMin) times scaleFactor, in both the array and the point
    /// list, so stick and curve traces agree. For example, y 0.5 with yMin 0 and a factor of 80
    /// becomes 40.
    /// </summary>
    private void ScaleIsotopeDistributionYAxis(double yMin, double scaleFactor)
    {
      double minY = yMin;

      for (int i = 0; i < m_IsotopeDistributionList.Count; i++)
      {
        m_yIsotopeDistributionList[i] = ((m_yIsotopeDistributionList[i] + minY) * scaleFactor);
        m_IsotopeDistributionList[i].Y = ((m_IsotopeDistributionList[i].Y + minY) * scaleFactor);
      }
    }

    /// <summary>
    /// Builds one table row per peak: the rounded m/z, and the abundance as 100 times the height,
    /// as a percent of the total height, and as a percent of the first peak. It then binds the
    /// table to the grid.
    /// </summary>
    private void SetTableGridData(SpectralPeak[] peaks)
    {
      // determine abundanceTotalSum
      double abundanceTotalSum = 0;
      for (int i = 0; i < peaks.Length; i++)
      {
        abundanceTotalSum += peaks[i].Height;
      }

      // Digit counts are parsed with the invariant culture and then clamped to 0 to 15, the range
      // Math.Round accepts; an out-of-range box is reset to the clamped text.
      int mzRound = Convert.ToInt32(txtMzDigits.Text, CultureInfo.InvariantCulture);
      int abundRound = Convert.ToInt32(txtAbundDigits.Text, CultureInfo.InvariantCulture);
      if (mzRound < 0)
      {
        mzRound = 0;
        txtMzDigits.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Zero", true);
      }
      else if (mzRound > 15)
      {
        mzRound = 15;
        txtMzDigits.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Fifteen", true);
      }
      if (abundRound < 0)
      {
        abundRound = 0;
        txtAbundDigits.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Zero", true);
      }
      else if (abundRound > 15)
      {
        abundRound = 15;
        txtAbundDigits.Text = BaseUtilities.GetResourceString("IsotopeDistributionCalculator_Fifteen", true);
      }

      DataTable dataTable = new DataTable();
      dataTable.Locale = CultureInfo.CurrentUICulture;
      DataColumn dcMZ = new DataColumn("m/z", typeof(double));
      dataTable.Columns.Add(dcMZ);
      DataColumn dcA1 = new DataColumn("Abund \r(% largest)", typeof(double));
      dataTable.Columns.Add(dcA1);
      // When the height sum is 0, the % sum column is typed as string so that it can hold "----"
      // instead of a number.
      if (abundanceTotalSum > 0)
      {
        DataColumn dcA2 = new DataColumn("Abund \r(% sum)", typeof(double));
        dataTable.Columns.Add(dcA2);
      }
      else
      {
        DataColumn dcA2 = new DataColumn("Abund \r(% sum)", typeof(string));
        dataTable.Columns.Add(dcA2);
      }
      // Same idea for % first: a first-peak height of zero or less makes the column a string
      // column.
      if (peaks != null && peaks.Length > 0 && peaks[0].Height > 0) // avoid 'dividing by zero'
      {
        DataColumn dcA3 = new DataColumn("Abund \r(% first)", typeof(double));
        dataTable.Columns.Add(dcA3);
      }
      else
      {
        DataColumn dcA3 = new DataColumn("Abund \r(% first)", typeof(string));
        dataTable.Columns.Add(dcA3);
      }

      for (int i = 0; i < peaks.Length; i++)
      {
        DataRow dataRow = dataTable.NewRow();
        // Uses banker's rounding; for example, 2.5 rounded to 0 digits gives 2. For heights 1.0
        // and 0.5, the rows show 100 and 50 for % largest, 66.67 and 33.33 for % sum, and 100 and
        // 50 for % first.
        dataRow["m/z"] = Math.Round(peaks[i].CentroidMZ, mzRound, MidpointRounding.ToEven);
        dataRow["Abund \r(% largest)"] = Math.Round((100 * peaks[i].Height), abundRound, MidpointRounding.ToEven);
        if (peaks[0].Height > 0) // avoid 'dividing by zero'
        {
          dataRow["Abund \r(% first)"] = Math.Round((100 * peaks[i].Height / peaks[0].Height), abundRound, MidpointRounding.ToEven);
        }
        else
        {
          dataRow["Abund \r(% first)"] = "----";
        }

        if (abundanceTotalSum > 0)
        {
          dataRow["Abund \r(% sum)"] = Math.Round(100 * peaks[i].Height / abundanceTotalSum, abundRound, MidpointRounding.ToEven);
        }
        else
        {
          dataRow["Abund \r(% sum)"] = "----";
        }
        dataTable.Rows.Add(dataRow);
      }

      m_bindingSource.DataSource = dataTable;
      // Mono's grid makes its columns only when its data source is set, so it is set again here.
      m_grid.DataSource = null;
      m_grid.DataSource = m_bindingSource;
      // Sizes the columns to the new headers and values.
      m_grid.AutoResizeColumns();
    }

    /// <summary>
    /// Validating, Enter, a change of selection and loss of focus all route through
    /// ProcessIfChargeIsValid.
    /// </summary>
    private void cboCharge_Validating(object sender, CancelEventArgs e)
    {
      this.ProcessIfChargeIsValid();
    }

    private void cboCharge_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == '\r')
      {
        this.ProcessIfChargeIsValid();
      }
    }

    private void cboCharge_Changed(object sender, EventArgs e)
    {
      this.ProcessIfChargeIsValid();
    }

    /// <summary>
    /// Normalises the charge text, then refreshes the species list. Decimal text is rounded to the
    /// even integer and written back, so "2.6" becomes 3 and "2.5" becomes 2. Text that is not a
    /// number returns without any update, and the value is clamped to the range -99 to 99.
    /// </summary>
    private void ProcessIfChargeIsValid()
    {
      int charge;
      if (!int.TryParse(this.cboCharge.Text, out charge))
      {
        double chargeD;
        if (!double.TryParse(this.cboCharge.Text, out chargeD))
        {
          return; // not a valid number
        }
        charge = (int)Math.Round(chargeD, 0);
        this.cboCharge.Text = charge.ToString();
      }

      // limit charge to +/-99
      if (charge > 99)
      {
        charge = 99;
        this.cboCharge.Text = charge.ToString();
      }
      else if (charge < -99)
      {
        charge = -99;
        this.cboCharge.Text = charge.ToString();
      }

      this.UpdateIonSpeciesComboBox();
    }

    /// <summary>
    /// Replots without autozoom, so the axes span both traces' full extents.
    /// </summary>
    private void btnUnzoomAll_Click(object sender, EventArgs e)
    {
      CalculateIsotopePatternXY(false);
    }
    #endregion

#pragma warning restore 1591
  }
}
