namespace PelriRia.XlDuplicatesFinder {
	using System;
	using System.Collections.Generic;
    using System.Xml.Serialization;
    using System.Drawing;
    using PelriRia.XlDuplicatesFinder.Resources;
    using Microsoft.Win32;
    using System.IO;
    using System.Threading;
    using System.Globalization;
    using Office = Microsoft.Office.Core;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Customization settings
    /// </summary>
    [Serializable()]
    
    public class UserSettings {
        /// <summary>
        /// Lazily filled by Current on first read, then shared by every caller for the rest of the
        /// session.
        /// </summary>
        private static UserSettings _current;
        /// <summary>
        /// Not persisted; starts empty on each load.
        /// </summary>
        private List<int> _target=new List<int>();
        private Processing _processingType; 
        private bool _rowHasHeader;
        private bool _columnHasHeader;
        private Color _rowCellBackColor;
        private Color _columnCellBackColor;
        private bool _rowUseColor;
        private bool _columnUseColor;
        private Font _rowFont;
        private Font _columnFont;
        private bool _rowUseFont;
        private bool _columnUseFont;
        private Color _rowFontColor;
        private Color _columnFontColor;
        private bool _rowUseFontColor;
        private bool _columnUseFontColor;
        private CultureInfo _culture;
        [XmlIgnore]
        private CultureInfo _threadCulture;
        private Action _rowAction;
        private Action _columnAction;

        private Compare _compare;
        private bool _ignoreCase;
        /// <summary>
        /// A1 is the default until something assigns Notation; the value is not persisted, so it
        /// resets on each load.
        /// </summary>
        private Excel.XlReferenceStyle _notation = Excel.XlReferenceStyle.xlA1;
        private int _commandBarLeft;
        private int _commandBarTop;
        /// <summary>
        /// The toolbar starts visible when no settings file exists or it fails to load.
        /// </summary>
        private bool _commandBarVisible=true;
        private Office.MsoBarPosition _commandBarPosition = Office.MsoBarPosition.msoBarTop;
        private int _commandBarRowIndex;
        private Excel.Range _selection;

        /// <summary>
        /// Private so that instances come only from Current, through Load or the XmlSerializer.
        /// XmlSerializer can use a private parameterless constructor, so these defaults also apply
        /// to any element missing from the file.
        /// </summary>
        private UserSettings() {
            // initialize default values of settings
            this._rowFont = new Font("Courier New",10);
            this._columnFont = new Font("Courier New", 10);
            this._rowFontColor = Color.Black;
            this._columnFontColor = Color.Black;
            this._rowCellBackColor = Color.White;
            this._columnCellBackColor = Color.White;
            // Culture is set here and again a few lines below with the same value, so the later
            // assignment changes nothing.
            this.Culture = Thread.CurrentThread.CurrentUICulture;
            // ThreadCulture is not serialized; Load copies Culture into it after deserializing, so
            // both start equal.
            this.ThreadCulture = Thread.CurrentThread.CurrentUICulture;
            this._columnAction = Action.Delete;
            this._rowAction = Action.Delete;
            this._culture = Thread.CurrentThread.CurrentUICulture;
        }
        /// <summary>
        /// Loads setting from xml
        /// </summary>
        /// <returns>Settings</returns>
        private static UserSettings Load() {
            // Any failure falls back to defaults: a missing file, unreadable XML, or an exception
            // from a property setter during deserialization. A corrupt file is not reported; it is
            // replaced on the next Save.
            UserSettings settings=null;
			try {
				XmlSerializer serializer = new XmlSerializer(typeof(UserSettings));
				using (FileStream stream = new FileStream(SettingsFile, FileMode.Open)) {
					settings = (UserSettings)serializer.Deserialize(stream);
                    // Needed because ThreadCulture is excluded from the file; without this it
                    // would keep the constructor's thread UI culture instead of the saved one.
                    settings.ThreadCulture = settings.Culture;
				}
            }
            catch {
                settings = new UserSettings();
            }
            return settings;
        }
        /// <summary>
        /// Writes settings to xml
        /// </summary>
        public void Save() {
            // CreateDirectory does nothing if the folder exists, and it makes any missing parent
            // folders.
            Directory.CreateDirectory(SettingsDirectory);
            XmlSerializer serializer = new XmlSerializer(typeof(UserSettings));
            // FileMode.Create truncates an existing file. If Serialize throws partway, the old
            // settings are already lost and a partial file remains, which the next Load discards
            // in favour of defaults. Exceptions here propagate to the caller.
            using (FileStream stream = new FileStream(SettingsFile, FileMode.Create)) {
                serializer.Serialize(stream, this);
            } 
        }
        /// <summary>
        /// Gets folder where settings are stored
        /// </summary>
        public static string SettingsDirectory {
            get {
                return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Example Software Co\Duplicate Finder\";
            }
        }
        /// <summary>
        /// Gets full path to settings file
        /// </summary>
        public static string SettingsFile {
            get {

                // The directory string ends with a backslash, so plain concatenation gives a valid
                // path.
                return SettingsDirectory + @"Settings.xml";
            }

        }
        /// <summary>
        /// Gets current settings
        /// </summary>
        public static UserSettings Current{
            get{
                // Not synchronized; two threads arriving first could each load and assign a
                // separate instance.
                if(_current==null){
                    _current = Load();
                }
                return _current;
            }
        }


        /// <summary>
        /// Processing operation, processed by columns or by rows
        /// </summary>
        [XmlIgnore]
        public Processing ProcessingType {
            get { return _processingType; }
            set { _processingType = value; }
        }
        /// <summary>
        /// Routes to the row or column field by ProcessingType. Any value other than Column counts
        /// as row. The same pattern applies to every unannotated pair below, so changing
        /// ProcessingType switches which stored set these facades read and write.
        /// </summary>
        [XmlIgnore]
        public bool HasHeader {
            get {
                if (ProcessingType == Processing.Column) {
                    return _columnHasHeader;
                } else {
                    return _rowHasHeader;
                }
            }
            set {
                if (ProcessingType == Processing.Column) {
                    this._columnHasHeader = value;
                } else {
                    this._rowHasHeader = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets value indicating whether to use header
        /// </summary>
        public bool RowHasHeader {
            get { return _rowHasHeader; }
            set { _rowHasHeader = value; }
        }
        /// <summary>
        /// Gets or sets value indicating whether to use header
        /// </summary>
        public bool ColumnHasHeader {
            get { return _columnHasHeader; }
            set { _columnHasHeader = value; }
        }
        /// <summary>
        /// Gets background color
        /// </summary>
        [XmlIgnore]
        public Color CellBackColor {
            get { 
                if(this.ProcessingType==Processing.Column){
                    return this._columnCellBackColor;
                }
                else {
                    return this._rowCellBackColor;
                }
            }
            set { 
                    if(this.ProcessingType==Processing.Column){
                        this._columnCellBackColor =value;
                    }
                    else {
                        this._rowCellBackColor = value;
                    }
            }
        }

        /// <summary>
        /// Persisted text form of the row background colour; the Color field itself is not
        /// serialized directly.
        /// </summary>
        public string RowCellBackColor {
            get {
                return ExcelHelper.SerializeColor(this._rowCellBackColor);
            }
            set {
                this._rowCellBackColor = ExcelHelper.DeserializeColor(value);
            }
        }



        public string ColumnCellBackColor {
            get {
                return ExcelHelper.SerializeColor(this._columnCellBackColor);
            }
            set {
                this._columnCellBackColor = ExcelHelper.DeserializeColor(value);
            }
        }
        /// <summary>
        /// Determines whether to color background after processing
        /// </summary>
        public bool RowUseColor {
            get { return _rowUseColor; }
            set { _rowUseColor = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use background color after processing
        /// </summary>
        public bool ColumnUseColor {
            get { return _columnUseColor; }
            set { _columnUseColor = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use background color after processing
        /// </summary>
        [XmlIgnore]
        public bool UseColor {
            get {
                if (this.ProcessingType == Processing.Column) {
                    return this._columnUseColor;
                } else {
                    return this._rowUseColor;
                }
            }
            set {
                if (this.ProcessingType == Processing.Column) {
                    this._columnUseColor = value;
                } else {
                    this._rowUseColor =value;
                }
            }
        }
        /// <summary>
        /// Gets font used by processing operation
        /// </summary>
        [XmlIgnore]
        public Font Font {
            get { 
                if(this.ProcessingType==Processing.Column){
                    return this._columnFont;
                }
                else {
                    return this._rowFont;
                }
            }
            set { 
                    if(this.ProcessingType==Processing.Column){
                        this._columnFont =value;
                    }
                    else {
                        this._rowFont = value;
                    }
            }
        }
        /// <summary>
        /// Persisted text form of the row font; XmlSerializer cannot write a Font directly.
        /// </summary>
        public string RowFont {
            get {
                return ExcelHelper.SerializeFont(this._rowFont);
            }
            set {
                this._rowFont =ExcelHelper.DeserializeFont(value);
            }
        }



        public string ColumnFont {
            get {
                return ExcelHelper.SerializeFont(this._columnFont);
            }
            set {
                this._columnFont = ExcelHelper.DeserializeFont(value);
            }
        }

        /// <summary>
        /// Determines whether to use font or not
        /// </summary>
        public bool RowUseFont {
            get { return _rowUseFont; }
            set { _rowUseFont = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use font or not
        /// </summary>
        public bool ColumnUseFont {
            get { return _columnUseFont; }
            set { _columnUseFont = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use font or not depending on processing type: column or row
        /// </summary>
        [XmlIgnore]
        public bool UseFont {
            get {
                if (this.ProcessingType == Processing.Column) {
                    return this._columnUseFont;
                } else {
                    return this._rowUseFont;
                }
            }
            set {
                if (this.ProcessingType == Processing.Column) {
                    this._columnUseFont = value;
                } else {
                    this._rowUseFont = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets value of font color
        /// </summary>        
        [XmlIgnore]
        public Color FontColor {
            get {
                if (this.ProcessingType == Processing.Column) {
                    return this._columnFontColor;
                } else {
                    return this._rowFontColor;
                }
            }
            set {
                if (this.ProcessingType == Processing.Column) {
                    this._columnFontColor = value;
                } else {
                    this._rowFontColor = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets color of font in rows
        /// </summary>
        public string RowFontColor {
            get { return ExcelHelper.SerializeColor(this._rowFontColor); }
            set { this._rowFontColor = ExcelHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// Gets or sets color of font in columns
        /// </summary>
        public string ColumnFontColor {
            get { return ExcelHelper.SerializeColor(this._columnFontColor); }
            set { this._columnFontColor = ExcelHelper.DeserializeColor(value); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use front color or not
        /// </summary>
        public bool RowUseFontColor {
            get { return _rowUseFontColor; }
            set { _rowUseFontColor = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use front color or not
        /// </summary>
        public bool ColumnUseFontColor {
            get { return _columnUseFontColor; }
            set { _columnUseFontColor = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to use front color or not by processing type: row or column
        /// </summary>
        [XmlIgnore]
        public bool UseFontColor {
            get {
                if (this.ProcessingType == Processing.Column) {
                    return this._columnUseFontColor;
                } else {
                    return this._rowUseFontColor;
                }
            }
            set {
                if (this.ProcessingType == Processing.Column) {
                    this._columnUseFontColor = value;
                } else {
                    this._rowUseFontColor = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets a culture
        /// </summary>
        [XmlIgnore]
        public CultureInfo Culture {
            get { return _culture; }
            set { _culture = value; }
        }
        /// <summary>
        /// Only the two-letter language code is saved, for example "de" from de-AT. On load it
        /// becomes a specific culture, so the region may differ from the original. An unknown code
        /// throws inside deserialization, and Load then falls back to defaults.
        /// </summary>
        public string XmlCultureInfo {
            get {
                // Throws if Culture is null when Save runs.
                return this.Culture.TwoLetterISOLanguageName;
            }
            set {
                this.Culture = CultureInfo.CreateSpecificCulture(value);
            }
        }
        /// <summary>
        /// Gets or sets a speific culture
        /// </summary>
        [XmlIgnore]
        public CultureInfo ThreadCulture {
            get { return _threadCulture; }
            set { _threadCulture = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating what to do with duplicate values
        /// </summary>
        [XmlIgnore]
        public Action Action {
            get { 
                if(this.ProcessingType==Processing.Column){
                    return this._columnAction;
                }
                else {
                    return this._rowAction;
                }
            }
            set { 
                    if(this.ProcessingType==Processing.Column){
                        this._columnAction =value;
                    }
                    else {
                        this._rowAction = value;
                    }
            }
        }
        /// <summary>
        /// Persisted per direction; the Action facade above is not serialized.
        /// </summary>
        public Action RowAction {
            get { return _rowAction; }
            set { _rowAction = value; }
        }
        public Action ColumnAction {
            get { return _columnAction; }
            set { _columnAction = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating how to compare values
        /// </summary>
        [XmlIgnore]
        public Compare Compare {
            get { return _compare; }
            set { _compare = value; }
        }
        /// <summary>
        /// Gets a value indicating whether to ignore case
        /// </summary>
        [XmlIgnore]
        public bool IgnoreCase {
            get { return _ignoreCase; }
            set { _ignoreCase = value; }
        }
        /// <summary>
        /// Gets or sets type of notation which is used by processing operation
        /// </summary>
        [XmlIgnore]
        public Excel.XlReferenceStyle Notation {
            get { return _notation; }
            set { _notation = value; }
        }
        /// <summary>
        /// Gets or sets a left position of toolbar
        /// </summary>
        public int CommandBarLeft {
            get { return _commandBarLeft; }
            set { _commandBarLeft = value; }
        }
        /// <summary>
        /// Gets or sets a top position of toolbar
        /// </summary>
        public int CommandBarTop {
            get { return _commandBarTop; }
            set { _commandBarTop = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether toolbar is visible
        /// </summary>
        public bool CommandBarVisible {
            get { return _commandBarVisible; }
            set { _commandBarVisible = value; }
        }
        /// <summary>
        /// Get or sets a command bar position
        /// </summary>
        public Office.MsoBarPosition CommandBarPosition {
            get { return _commandBarPosition; }
            set { _commandBarPosition = value; }
        }
        /// <summary>
        /// Gets or sets an index of row where toolbar is docked
        /// </summary>
        public int CommandBarRowIndex {
            get { return _commandBarRowIndex; }
            set { _commandBarRowIndex = value; }
        }
        /// <summary>
        /// Gets or sets a value indicating what cell to process
        /// </summary>
        [XmlIgnore]
        public List<int> Target {
            get { return _target; }
            set { _target = value; }
        }
        /// <summary>
        /// Gets or sets current selection
        /// </summary>
        [XmlIgnore]
        public Excel.Range Selection {
            get { return _selection; }
            set { _selection = value; }
        }
    }
}
