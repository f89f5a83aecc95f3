using System;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Globalization;
using System.Drawing;
using System.Text;

namespace Agilent.MassSpectrometry.DataAnalysis 
{
  /// <summary>
  /// Splash screen showing version information.
  /// </summary>
  public class DASplashScreen : Form
  {
    private Type m_applicationType = null;
    private bool m_showBuildVersion = false;
    private string m_fileVersion = String.Empty;
    private string m_productVersion = String.Empty;
    private string m_softwareName = String.Empty;
    protected string m_patchKey = String.Empty;
    protected string m_patchInfo = String.Empty;
    protected string m_hotfixInfo = String.Empty;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button m_OkButton;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="applicationType">The type of application, used for reading assembly information.</param>
    /// <param name="showButton">Display ok button; if false, timer is used to close splash screen.</param>
    public DASplashScreen(Type applicationType, bool showButton, bool showFileVersion)
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      m_applicationType = applicationType;
      m_showBuildVersion = showFileVersion;

      // If button on splash screen is visible, give it focus so 
      // splash screen will respond to keyboard stroke
      m_OkButton.Visible = showButton;
      if (showButton)
      {
        m_OkButton.Focus();
      }

      // ReadAssemblyInformation is virtual and runs inside the constructor, so an override
      // executes before any derived constructor body has run. It overwrites the three version
      // fields, and properties set later replace its values.
      ReadAssemblyInformation(applicationType);
      string curr_dir = Path.GetDirectoryName(Application.ExecutablePath);
            
			    // Build splash screen path to a culture friendly path
          Bitmap img = new Bitmap(String.Format(CultureInfo.CurrentUICulture, Properties.Resources.String_SplashScreenPath, curr_dir));
      BackgroundImage = img;
      // The form takes the bitmap's size, so the fixed text coordinates used when painting are
      // positions on this image.
      this.Size = img.Size;
      m_OkButton.Text = Properties.Resources.OK;
    }

    /// <summary>
    /// Gets the PatchRootRegistryKey.
    /// </summary>
    public static String PatchRootRegistryKey
    {
      get { return Properties.Resources.PatchRegistryKey_PathName; }
    }

    /// <summary>
    /// Gets or sets the PatchRegistryKey.
    /// </summary>
    public string PatchRegistryKey
    {
      get
      {
        return m_patchKey;
      }
      set
      {
        // Null is rejected. An empty key clears the service pack text and skips the registry read.
        if (value == null)
          throw new ArgumentNullException();

        m_patchKey = value;
        m_patchInfo = String.Empty;
        if (m_patchKey.Length > 0)
        {
          ReadPatchInformation();
        }
        // Repaint so the new service pack and hotfix text is drawn.
        this.Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the FileVersion to display on the splash screen.
    /// </summary>
    public string FileVersion
    {
      get
      {
        return m_fileVersion;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        m_fileVersion = value;
      }
    }

    /// <summary>
    /// Gets or sets the ProductVersion to display on the splash screen.
    /// </summary>
    public string ProductVersion
    {
      get
      {
        return m_productVersion;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        m_productVersion = value;
      }
    }

    /// <summary>
    /// Gets or sets the SoftwareName to display on the splash screen.
    /// </summary>
    public string SoftwareName
    {
      get
      {
        return m_softwareName;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        m_softwareName = value;
      }
    }

    /// <summary>
    /// Gets or set the whether to use alternate title on the splash screen
    /// </summary>

    public bool UseAlternateTitle
    {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the title on the splash screen if the alternate tile
    /// is used.
    /// </summary>

    public string AlternateTitle
    {
      get;
      set;
    }

    /// <summary>
    /// Writes text to background.
    /// </summary>
    /// <param name="e">Graphics object for drawing in off screen buffer.</param>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // The base call paints the background image first, so the text is drawn on top of it.
      base.OnPaintBackground(e);

      DrawAdditionalInformation(e.Graphics);                 
    }

    #region Protected functions

    /// <summary>
    /// Reads version information from assembly; finds component with title and versions.
    /// </summary>
    /// <param name="applicationType">The type of application, used for reading assembly information.</param>
    protected virtual void ReadAssemblyInformation(Type applicationType)
    {
      // An attribute kind that is absent leaves its field as String.Empty. If a kind appears more
      // than once, the last one seen wins.
      object[] attributes = applicationType.Assembly.GetCustomAttributes(true);
      foreach (object assemblyAttribute in attributes)
      {
        if (assemblyAttribute is AssemblyTitleAttribute)
        {
          m_softwareName = (assemblyAttribute as AssemblyTitleAttribute).Title;
        }
        else if (assemblyAttribute is AssemblyInformationalVersionAttribute)
        {
          m_productVersion = (assemblyAttribute as AssemblyInformationalVersionAttribute).InformationalVersion;
        }
        else if (assemblyAttribute is AssemblyFileVersionAttribute)
        {
          m_fileVersion = (assemblyAttribute as AssemblyFileVersionAttribute).Version;
        }
      }
    }

    /// <summary>
    /// Reads service pack and hotfix information from registry.
    /// </summary>
    protected void ReadPatchInformation()
    {
      try
      {
        // Take first chars up through last \ because OpenSubkey takes key starting right after HKEY_LOCAL_MACHINE
        int index = m_patchKey.IndexOf("\\");
        // This drops everything through the first backslash, so "ROOT\A\B" becomes "A\B". With no
        // backslash, IndexOf returns -1 and the whole string is used.
        string subKeyString = m_patchKey.Substring(index + 1);
        // Starts at -1 so that any service pack value of 0 or more replaces it. A missing value
        // also reads back as -1.
        int maxServicePack = -1;
        using (RegistryKey SSKey = Registry.LocalMachine.OpenSubKey(subKeyString))
        {
          if (SSKey != null)
          {
            //  Read the list of values
            string[] valueNames = SSKey.GetValueNames();

            foreach (string valueName in valueNames)
            {
              //  Is thisvalue name a "Hotfix" value?  (Note that we're using
              //  StartsWith since multiple Hotfixes can be specified).
              if (valueName.StartsWith(Properties.Resources.PatchRegistryKey_HotfixValueName))
              {
                //  Read the current hotfix value
                string hotfixString = (string)SSKey.GetValue(valueName, string.Empty);

                //  Add the current hotfix value to our list of hotfixes to display
                if (m_hotfixInfo.Length > 0)
                  m_hotfixInfo += "; ";
                // Matching hotfix values are joined with "; " in the order GetValueNames returns
                // them.
                m_hotfixInfo += hotfixString;
              }
              else if (valueName.StartsWith(Properties.Resources.PatchRegistryKey_ServicePackValueName))
              {
                //  Get the service pack name and compare it to our current list
                int tmpServicePack = (int)SSKey.GetValue(valueName, (int)-1);

                //  If this service pack is higher, use this service pack instead
                if (tmpServicePack > maxServicePack)
                {
                  // The highest service pack number seen wins. A value that is not a DWORD throws
                  // InvalidCastException on the cast above.
                  maxServicePack = tmpServicePack;
                  m_patchInfo = tmpServicePack.ToString(CultureInfo.CurrentUICulture);
                }
              }
              else if (valueName.Equals(Properties.Resources.PatchRegistryKey_ValueName))
              {
                string value = (string)SSKey.GetValue(valueName, string.Empty);
                if (value != null && value.Length > 0)
                {
                  // The service pack number is the count of characters from the first "1" to the
                  // end: "0010" gives pos 2, so 4 - 2 = 2. Whichever of this branch and the
                  // service-pack branch runs last sets m_patchInfo.
                  int pos = value.IndexOf("1");
                  if (pos >= 0)
                  {
                    int spNumber = value.Length - pos;
                    m_patchInfo = spNumber.ToString(CultureInfo.CurrentUICulture);
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception)
      {
        // The rethrow keeps the original stack, so registry and cast errors reach whoever set
        // PatchRegistryKey.
        throw;
      }
    }

    /// <summary>
    /// Writes the additional information for the splash screen.
    /// </summary>
    /// <param name="formGraphics">Graphic to which to write.</param>
    protected virtual void DrawAdditionalInformation(Graphics formGraphics)
    {
      // Create font, brush and string format
      Font font = new Font("Arial", 12, FontStyle.Bold);
      SolidBrush solidBrush = new SolidBrush(Color.White);
      StringFormat stringFormat = new StringFormat();

      // Lines are placed at fixed pixel positions on the image: version at y 325, build at y 357,
      // subtitle at y 390.
      float xPos = 400.0f;
      float yPos = 325.0f;

      StringBuilder svBuilder = new StringBuilder("Version ");
      svBuilder.Append(this.m_productVersion);
      // "Service Pack" appears only after a registry read has produced a number.
      if (m_patchInfo.Length > 0)
      {
        // This is a patch installation - add in the patch information
        svBuilder.Append("    Service Pack ");
        svBuilder.Append(m_patchInfo);
      }

      string swVersion = svBuilder.ToString();

      // Write software version on image
      formGraphics.DrawString(swVersion,
          font,
          solidBrush,
          xPos,
          yPos,
          stringFormat);

      // Write file (build) version on image
      if (m_showBuildVersion)
      {
        StringBuilder fvBuilder = new StringBuilder();
        fvBuilder.Append("Build ");
        fvBuilder.Append(this.m_fileVersion);
        // Hotfix text is shown only together with the build line.
        if (m_hotfixInfo.Length > 0)
        {
          // This is a hotfix - add in the hotfix information
          fvBuilder.Append("    ");
          fvBuilder.Append(m_hotfixInfo);
        }

        string fileVersion = fvBuilder.ToString();

        using (Font smallFont = new Font("Arial", 8, FontStyle.Bold))
        {
          formGraphics.DrawString(fileVersion,
              smallFont,
              solidBrush,
              400.0f,
              357.0f);
        }
      }

      // Display DA specific information
      if(UseAlternateTitle == true)
      {
        // A null AlternateTitle yields an empty StringBuilder, so nothing visible is drawn.
        svBuilder = new StringBuilder(AlternateTitle);
        xPos = 400.0f;
        yPos = 390.0f;

        // Write software version on image
        formGraphics.DrawString(svBuilder.ToString(),
            font,
            solidBrush,
            xPos,
            yPos,
            stringFormat);
      }
      else
      {
        // The BioConfirm subtitle appears only when no alternate title is used and the build line
        // is shown.
        if (m_showBuildVersion && CoreUtilities.IsDeconvolutionInstalled())
        {
          svBuilder = new StringBuilder("with BioConfirm Software");
          xPos = 400.0f;
          yPos = 390.0f;

          formGraphics.DrawString(svBuilder.ToString(),
              font,
              solidBrush,
              xPos,
              yPos,
              stringFormat);
        }
      }

      font.Dispose();
      solidBrush.Dispose();
    }
    #endregion
    #region Windows Form Designer generated code
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DASplashScreen));
      this.m_OkButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // m_OkButton
      // 
      resources.ApplyResources(this.m_OkButton, "m_OkButton");
      this.m_OkButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_OkButton.Name = "m_OkButton";
      this.m_OkButton.UseVisualStyleBackColor = true;
      // 
      // DASplashScreen
      // 
      this.AcceptButton = this.m_OkButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.m_OkButton;
      this.Controls.Add(this.m_OkButton);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "DASplashScreen";
      this.ShowIcon = false;
      this.ResumeLayout(false);
    }
    #endregion
  }
}
