/*
 * Binds the window's named markup elements to typed fields and subscribes their event handlers
 * once the window has finished initializing. OnInitialized lets the base class finish first, then
 * calls ConnectNamedElements. That method looks up each element by name through Named<T> and
 * stores it, then right away attaches handlers that are defined elsewhere in the partial class.
 * Buttons inside item or cell templates can't be found by name from the window. Their clicks are
 * caught with routed ButtonBase.ClickEvent handlers on the list that contains them. Fields are set
 * only in ConnectNamedElements, so code that reads them before OnInitialized has run sees null.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using MiriNo.Helper;

namespace MiriNo
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Named elements

        /// <summary>
        /// Refers back to the window itself; ConnectNamedElements sets it to this as its first
        /// step, so it is null until OnInitialized has run.
        /// </summary>
        internal MainWindow win;
        /// <summary>
        /// Every field below holds one named element of the window's markup and is set once by
        /// ConnectNamedElements through Named&lt;T&gt;. A field stays null if its name is missing
        /// from the markup or if the named element is of a different type.
        /// </summary>
        internal ModalContentPresenter modalPresenter;
        internal StackPanel pnlModelContent;
        internal Grid outer;
        internal DockPanel sectionOrganize;
        internal Button btnHelpOrganize;
        /// <summary>
        /// btnAddPath, btnRemovePath and btnClearAll each get a Click handler in
        /// ConnectNamedElements, while btnAddImages and btnRemoveImages are only looked up and get
        /// no handler here.
        /// </summary>
        internal ListBox lstBoxAddPath;
        internal Button btnAddPath;
        internal TextBlock txtAddPath;
        internal Button btnRemovePath;
        internal TextBlock txtRemovePath;
        internal Button btnClearAll;
        internal Button btnAddImages;
        internal Button btnRemoveImages;
        /// <summary>
        /// The ComboBoxItem fields listed after a combo box are its options; keeping them as fields
        /// lets a combo's SelectedItem be compared by reference against a specific option.
        /// </summary>
        internal ComboBox cmbxOrganizeFiles;
        internal ComboBoxItem OrganizeAll;
        internal ComboBoxItem OrganizeImages;
        internal ComboBoxItem OrganizeDoc;
        internal ComboBoxItem OrganizeArc;
        internal ComboBoxItem OrganizeMusic;
        internal ComboBoxItem OrganizeVideo;
        internal ComboBox cmbxOrganizeAs;
        internal ComboBoxItem ymd;
        internal ComboBoxItem ym;
        internal ComboBoxItem y;
        internal ComboBox cmbxDateTaken;
        internal ComboBoxItem dateCreated;
        internal ComboBoxItem dateTaken;
        internal ComboBoxItem dateModified;
        internal ComboBox cmbxDateFormat;
        internal ComboBoxItem yemoda;
        internal ComboBoxItem modaye;
        internal ComboBoxItem danoye;
        /// <summary>
        /// copyAll and moveAll each get their own Checked handler and no Unchecked handler, so only
        /// the radio button that becomes checked runs code.
        /// </summary>
        internal RadioButton copyAll;
        internal RadioButton moveAll;
        internal TextBox destinatonPath;
        internal Button btnPathChange;
        internal DockPanel sectionCloud;
        internal TextBlock titleCloud;
        internal TextBlock descCloud;
        internal Button cfrlink;
        internal Button btnBuy;
        internal TextBlock metaDesc;
        internal TextBlock descCompany;
        internal TextBlock descComplete;
        internal Grid screenDisable;
        internal Image imgStep2;
        /// <summary>
        /// Items from cmbxRenameRules to cmbxMp3NamePattern are the options of cmboxAddRules. The
        /// Border fields from pnlSwapText to pnlDateTime get no handler in this file. Several text
        /// boxes inside them share txtnewName_TextChanged.
        /// </summary>
        internal ComboBox cmboxAddRules;
        internal ComboBoxItem cmbxRenameRules;
        internal ComboBoxItem cmbxNewName;
        internal ComboBoxItem cmbxRemove;
        internal ComboBoxItem cmbxReplace;
        internal ComboBoxItem cmbxTrim;
        internal ComboBoxItem cmbxPrefix;
        internal ComboBoxItem cmbxSuffix;
        internal ComboBoxItem cmbxNumbring;
        internal ComboBoxItem cmbxSwap;
        internal ComboBoxItem cmbxInserAT;
        internal ComboBoxItem cmbxLowerCase;
        internal ComboBoxItem cmbxUpperCase;
        internal ComboBoxItem cmbxTitleCase;
        internal ComboBoxItem cmbxMp3NamePattern;
        internal Border pnlSwapText;
        internal TextBox txtSeperator;
        internal ComboBox cmbxOccurence;
        /// <summary>
        /// first to fifth are the options of cmbxOccurence and are only looked up; the combo box
        /// itself gets no handler here.
        /// </summary>
        internal ComboBoxItem first;
        internal ComboBoxItem second;
        internal ComboBoxItem third;
        internal ComboBoxItem fourth;
        internal ComboBoxItem fifth;
        internal Border pnlTrimText;
        internal TextBlock txtGetLength;
        /// <summary>
        /// txtBox, txtAddNumber and txtPosition share one PreviewTextInput handler and one paste
        /// handler, so any change to that input rule applies to all three.
        /// </summary>
        internal TextBox txtBox;
        internal RadioButton rbAtStartofName;
        internal RadioButton rbAtEndofName;
        internal Border pnlRemoveText;
        internal TextBox txtRemoveString;
        internal RadioButton rbRemoveFirst;
        internal RadioButton rbRemoveLast;
        internal RadioButton rbRemoveAll;
        internal CheckBox chkIgnoreCaseDuringRemove;
        internal Border pnlString;
        internal TextBlock txttitleString;
        internal TextBox txtString;
        internal RadioButton rbroot;
        internal RadioButton rbExtension;
        internal Border pnlReplaceText;
        internal TextBox txtFind;
        internal TextBox txtReplace;
        internal RadioButton rbReplaceFierst;
        internal RadioButton rbReplaceLast;
        internal RadioButton rbReplaceAll;
        internal CheckBox chkIgnoreCaseDuringFind;
        internal Border pnlStringUpperCase;
        internal Border pnlStringLowerCase;
        internal Border pnlStringTitleCase;
        internal Border pnlStartWithNumber;
        internal ComboBox cmbxSpecialCharacter;
        internal ComboBoxItem cmbxSpecial1;
        internal ComboBoxItem cmbxSpecial2;
        internal TextBox txtAddNumber;
        internal RadioButton rbAtEnd;
        internal RadioButton rbAtStart;
        internal Border pnlGeneral;
        internal Border pnInsertAT;
        internal TextBox txtStringAT;
        internal TextBox txtPosition;
        internal Border pnlMp3Pattern;
        internal ComboBox cmbxMP3PattrnNewName;
        internal ComboBoxItem cmbxtitle_artist;
        internal ComboBoxItem cmbxartist_title;
        internal ComboBoxItem cmbxtitle_album;
        internal ComboBoxItem cmbxalbum_title;
        internal StackPanel newTile_Artist;
        internal TextBlock txtMp3Pattern;
        internal Button btnRefreshMp3List;
        internal Border pnINewName;
        internal TextBox txtnewName;
        /// <summary>
        /// errorWarning is only looked up here; nothing in this file opens or closes it.
        /// </summary>
        internal Popup errorWarning;
        internal ComboBox cmbxNameExtension;
        internal ComboBoxItem cmbxName;
        internal ComboBoxItem cmbxExtension;
        internal StackPanel newNameIncCondition;
        internal RadioButton rbNumber;
        internal Border pnlDateTime;
        internal ComboBox cmbxDate;
        internal ComboBoxItem cmbxStart;
        internal ComboBoxItem cmbxend;
        internal RadioButton rbCurrentDate;
        internal RadioButton rbCreatedDate;
        internal Button btnAddRule;
        internal Button btnClearAllRules;
        internal Rectangle screenDisable1;
        internal ListBox listBoxGDFiles;
        internal ListBox listBox1;
        internal ListBox listBoxFolders;
        internal ListBox listBoxMp3Files;
        /// <summary>
        /// Six mode toggles, each followed by a normal and a selected image; all six share
        /// FileMode_Click, and five of them also have a Checked handler.
        /// </summary>
        internal ToggleButton BtnFileRenameMode;
        internal Image imgRenameNormal;
        internal Image imgRenameSelcted;
        internal ToggleButton BtnCloudMode;
        internal Image imgcloudNormal;
        internal Image imgCloudSelected;
        internal ToggleButton BtnMusicFixerMode;
        internal Image imgMusicNormal;
        internal Image imgMusicSelected;
        internal ToggleButton BtnFileOrganize;
        internal Image imgOrganizeNormal;
        internal Image imgOrganizeSelected;
        internal ToggleButton BtnFileMoveMode;
        internal Image imgMoveNormal;
        internal Image imgMoveSelected;
        internal ToggleButton BtnFileCopyMode;
        internal Image imgCopyNormal;
        internal Image imgCopySelected;
        internal Image imgGoogleDrive;
        internal Label lblmsgInfoMp3;
        /// <summary>
        /// The tab control gets SelectionChanged and Loaded handlers; its tabs and their header
        /// text blocks are only looked up.
        /// </summary>
        internal TabControl tabDetailedoverview;
        internal TabItem tabFIle;
        internal TextBlock txtTabFIles;
        internal TabItem tabfolders;
        internal TextBlock txtTabFolders;
        internal TabItem tabmp3;
        internal Button btnBulkTagRenaming;
        internal ToggleButton btnAllSongs;
        internal TextBlock txtAlertTags;
        /// <summary>
        /// lstSelectMenu's filter items are wired one by one in ConnectNamedElements rather than
        /// through the list's own selection events.
        /// </summary>
        internal Grid grdPopUp;
        internal ListBox lstSelectMenu;
        internal TextBlock lbiAllSongs;
        internal Image imgMissingTitlea;
        internal Image imgMissingTitle;
        internal TextBlock lbiTitleMissing;
        internal Image imgMissingArtista;
        internal Image imgMissingArtist;
        internal TextBlock lbiMsiingArtist;
        internal Image imgMissingAlbuma;
        internal Image imgMissingAlbum;
        internal TextBlock lbiMissingAlbum;
        internal Image imgMissingYeara;
        internal Image imgMissingYear;
        internal TextBlock lbiMissingYear;
        internal Image imgMissingGenera;
        internal Image imgMissingGener;
        internal TextBlock lbiMissingGener;
        internal Image imgMissingAlbumArta;
        internal Image imgMissingAlbumArt;
        internal TextBlock lbiMissingAlbumArt;
        internal StackPanel pnlAuth;
        internal TextBlock txtUserAccount;
        internal Button btnSignOut;
        internal Button btnOpenFolder;
        internal TextBlock txtAddFiles;
        internal Label lblMessage;
        internal RadioButton radiofiles;
        internal RadioButton radiofolders;
        internal Button radioItuneMusic;
        internal Label lblRules;
        internal ComboBox cmboxMovepattern;
        internal ComboBoxItem replace;
        internal ComboBoxItem newCopy;
        internal CheckBox ChkShowImagePriview;
        internal Border previewGrid;
        /// <summary>
        /// McMediaElement is driven by three Image children of mediaButtons, wired by position in
        /// ConnectNamedElements.
        /// </summary>
        internal MediaElement McMediaElement;
        internal StackPanel mediaButtons;
        internal Border pnlOther;
        internal Image perviewImage;
        internal Border pnlImage;
        internal Image perviewImageType;
        internal StackPanel pnlMainInfo;
        internal StackPanel pnlGetMainInfo;
        internal TextBlock fileName;
        internal TextBlock fileDIrectory;
        internal TextBlock fileSize;
        internal TextBlock fileExtension;
        internal TextBlock fileAttribute;
        internal TextBlock fileCreated;
        internal TextBlock fileLastWriteTime;
        internal Image imgMmp3ImgPreview;
        internal TextBlock imgHeightWidth;
        internal TextBlock imgResolution;
        internal TextBlock imgSizeInPixel;
        internal TextBlock imgDateTaken;
        internal Image ImgLoadingFiles;
        /// <summary>
        /// listMp3Files gets selection, context menu and row button handlers, and its three menu
        /// items each get a Click handler.
        /// </summary>
        internal ListView listMp3Files;
        internal MenuItem menuMp3Open;
        internal MenuItem menuMp3OpenFileLocation;
        internal MenuItem menuMp3OpenProperties;
        internal GridView myM3Grid;
        internal GridViewColumn mp3FileName;
        internal TextBlock mp3FileNewName;
        internal TextBlock mp3FileStatus;
        /// <summary>
        /// Every ButtonBase click inside ListViewFiles goes to gridviewColumnHeader_click; its four
        /// menu items each have their own Click handler.
        /// </summary>
        internal ListView ListViewFiles;
        internal MenuItem menuOpen;
        internal MenuItem menuOpenFileLocation;
        internal MenuItem menuRemove;
        internal MenuItem menuOpenProperties;
        internal GridView myGrid;
        internal GridViewColumn col1;
        internal TextBlock abcd;
        internal TextBlock c;
        internal Grid helperField;
        internal TextBlock txtTotalFiles;
        internal Button btnClearList;
        internal Button btnUnSelectAll;
        internal StackPanel abc;
        internal TextBlock Step2MoveCopy;
        internal Label destPath;
        /// <summary>
        /// The two output directory boxes have separate TextChanged handlers; btnOutputDirectory is
        /// handled on Click.
        /// </summary>
        internal TextBox outputDirectoryText;
        internal TextBox outputDirectoryFoldersText;
        internal Button btnOutputDirectory;
        internal Button taskOperate;
        internal Button chekRegistration;
        internal Button Registered;
        internal Button btnAbout;
        internal Button btnLongPathResolver;
        internal Button btnHistory;
        internal Button btnSettings;

        #endregion

        #region Connect elements

        /// <summary>
        /// Runs when the window's initialization completes. The base call raises the Initialized
        /// event before any field here is set, so Initialized subscribers still see null fields.
        /// ConnectNamedElements runs once per window. Running it a second time would subscribe
        /// every handler again, and each event would then run its handler twice.
        /// </summary>
        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            ConnectNamedElements();
        }

        /// <summary>
        /// FindName searches the window's name scope and returns object. The as T cast gives null
        /// both when no element has the name and when it has another type, instead of throwing. For
        /// example, Named&lt;Button&gt;("txtAddPath") yields null because txtAddPath is looked up
        /// as a TextBlock. Elements defined inside templates are not in this scope.
        /// </summary>
        private T Named<T>(string name) where T : class
        {
            return FindName(name) as T;
        }

        /// <summary>
        /// Each lookup comes before its subscriptions, because subscribing on a null field throws
        /// NullReferenceException. That would stop the method and leave every later field unset.
        /// The handlers are attached after the markup has loaded, so a selection or check state set
        /// in the markup did not run them.
        /// </summary>
        private void ConnectNamedElements()
        {
            // Set before any lookup, so win is usable by every handler attached below.
            win = this;
            modalPresenter = Named<ModalContentPresenter>("modalPresenter");
            pnlModelContent = Named<StackPanel>("pnlModelContent");
            outer = Named<Grid>("outer");
            sectionOrganize = Named<DockPanel>("sectionOrganize");
            btnHelpOrganize = Named<Button>("btnHelpOrganize");
            btnHelpOrganize.Click += btnHelpOrganize_Click;
            lstBoxAddPath = Named<ListBox>("lstBoxAddPath");
            btnAddPath = Named<Button>("btnAddPath");
            btnAddPath.Click += btnAddPath_Click;
            txtAddPath = Named<TextBlock>("txtAddPath");
            btnRemovePath = Named<Button>("btnRemovePath");
            btnRemovePath.Click += btnRemovePath_Click;
            txtRemovePath = Named<TextBlock>("txtRemovePath");
            btnClearAll = Named<Button>("btnClearAll");
            btnClearAll.Click += btnClearAll_Click;
            btnAddImages = Named<Button>("btnAddImages");
            btnRemoveImages = Named<Button>("btnRemoveImages");
            cmbxOrganizeFiles = Named<ComboBox>("cmbxOrganizeFiles");
            // cmbxOrganizeFiles, cmbxOrganizeAs, cmbxDateTaken and cmbxDateFormat each get their
            // own SelectionChanged handler; their option items are only looked up.
            cmbxOrganizeFiles.SelectionChanged += cmbxOrganizeFiles_SelectionChanged;
            OrganizeAll = Named<ComboBoxItem>("OrganizeAll");
            OrganizeImages = Named<ComboBoxItem>("OrganizeImages");
            OrganizeDoc = Named<ComboBoxItem>("OrganizeDoc");
            OrganizeArc = Named<ComboBoxItem>("OrganizeArc");
            OrganizeMusic = Named<ComboBoxItem>("OrganizeMusic");
            OrganizeVideo = Named<ComboBoxItem>("OrganizeVideo");
            cmbxOrganizeAs = Named<ComboBox>("cmbxOrganizeAs");
            cmbxOrganizeAs.SelectionChanged += cmbxOrganizeAs_SelectionChanged;
            ymd = Named<ComboBoxItem>("ymd");
            ym = Named<ComboBoxItem>("ym");
            y = Named<ComboBoxItem>("y");
            cmbxDateTaken = Named<ComboBox>("cmbxDateTaken");
            cmbxDateTaken.SelectionChanged += cmbxDateTaken_SelectionChanged;
            dateCreated = Named<ComboBoxItem>("dateCreated");
            dateTaken = Named<ComboBoxItem>("dateTaken");
            dateModified = Named<ComboBoxItem>("dateModified");
            cmbxDateFormat = Named<ComboBox>("cmbxDateFormat");
            cmbxDateFormat.SelectionChanged += cmbxDateFormat_SelectionChanged;
            yemoda = Named<ComboBoxItem>("yemoda");
            modaye = Named<ComboBoxItem>("modaye");
            danoye = Named<ComboBoxItem>("danoye");
            copyAll = Named<RadioButton>("copyAll");
            // Only Checked is handled for this pair, so clearing one radio button runs nothing and
            // only the newly checked one's handler runs.
            copyAll.Checked += copyAll_Checked;
            moveAll = Named<RadioButton>("moveAll");
            moveAll.Checked += moveAll_Checked;
            destinatonPath = Named<TextBox>("destinatonPath");
            btnPathChange = Named<Button>("btnPathChange");
            btnPathChange.Click += btnPathChange_Click;
            sectionCloud = Named<DockPanel>("sectionCloud");
            titleCloud = Named<TextBlock>("titleCloud");
            descCloud = Named<TextBlock>("descCloud");
            cfrlink = Named<Button>("cfrlink");
            // cfrlink and btnBuy each get their own Click handler; the description text blocks
            // around them are only looked up.
            cfrlink.Click += cfrlink_Click;
            btnBuy = Named<Button>("btnBuy");
            btnBuy.Click += btnBuy_Click;
            metaDesc = Named<TextBlock>("metaDesc");
            descCompany = Named<TextBlock>("descCompany");
            descComplete = Named<TextBlock>("descComplete");
            screenDisable = Named<Grid>("screenDisable");
            imgStep2 = Named<Image>("imgStep2");
            cmboxAddRules = Named<ComboBox>("cmboxAddRules");
            // Three handlers on one combo box. DropDownOpened runs each time the list opens,
            // before a pick, and SelectionChanged runs on a pick. Loaded is raised later, once the
            // combo box is part of the loaded window. Its handler therefore runs after this method
            // has returned, when every field is already set.
            cmboxAddRules.DropDownOpened += RulesDropDownOpened;
            cmboxAddRules.SelectionChanged += cmboxAddRules_SelectionChanged;
            cmboxAddRules.Loaded += cmboxAddRules_Loaded;
            cmbxRenameRules = Named<ComboBoxItem>("cmbxRenameRules");
            cmbxNewName = Named<ComboBoxItem>("cmbxNewName");
            cmbxRemove = Named<ComboBoxItem>("cmbxRemove");
            cmbxReplace = Named<ComboBoxItem>("cmbxReplace");
            cmbxTrim = Named<ComboBoxItem>("cmbxTrim");
            cmbxPrefix = Named<ComboBoxItem>("cmbxPrefix");
            cmbxSuffix = Named<ComboBoxItem>("cmbxSuffix");
            cmbxNumbring = Named<ComboBoxItem>("cmbxNumbring");
            cmbxSwap = Named<ComboBoxItem>("cmbxSwap");
            cmbxInserAT = Named<ComboBoxItem>("cmbxInserAT");
            cmbxLowerCase = Named<ComboBoxItem>("cmbxLowerCase");
            cmbxUpperCase = Named<ComboBoxItem>("cmbxUpperCase");
            cmbxTitleCase = Named<ComboBoxItem>("cmbxTitleCase");
            cmbxMp3NamePattern = Named<ComboBoxItem>("cmbxMp3NamePattern");
            pnlSwapText = Named<Border>("pnlSwapText");
            txtSeperator = Named<TextBox>("txtSeperator");
            cmbxOccurence = Named<ComboBox>("cmbxOccurence");
            first = Named<ComboBoxItem>("first");
            second = Named<ComboBoxItem>("second");
            third = Named<ComboBoxItem>("third");
            fourth = Named<ComboBoxItem>("fourth");
            fifth = Named<ComboBoxItem>("fifth");
            pnlTrimText = Named<Border>("pnlTrimText");
            txtGetLength = Named<TextBlock>("txtGetLength");
            txtBox = Named<TextBox>("txtBox");
            // Typed text raises PreviewTextInput, but pasted text arrives through
            // DataObject.Pasting without raising it. Both paths are hooked so neither one bypasses
            // the input handler. The paste event is attached with AddHandler because it is an
            // attached event defined on DataObject.
            txtBox.PreviewTextInput += textBoxValue_PreviewTextInput;
            txtBox.AddHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(textBoxValue_Pasting));
            rbAtStartofName = Named<RadioButton>("rbAtStartofName");
            rbAtEndofName = Named<RadioButton>("rbAtEndofName");
            pnlRemoveText = Named<Border>("pnlRemoveText");
            txtRemoveString = Named<TextBox>("txtRemoveString");
            // txtRemoveString, txtString, txtFind, txtReplace, txtStringAT and txtnewName all
            // share txtnewName_TextChanged; the sender tells the handler which box changed.
            txtRemoveString.TextChanged += txtnewName_TextChanged;
            rbRemoveFirst = Named<RadioButton>("rbRemoveFirst");
            rbRemoveLast = Named<RadioButton>("rbRemoveLast");
            rbRemoveAll = Named<RadioButton>("rbRemoveAll");
            chkIgnoreCaseDuringRemove = Named<CheckBox>("chkIgnoreCaseDuringRemove");
            pnlString = Named<Border>("pnlString");
            txttitleString = Named<TextBlock>("txttitleString");
            txtString = Named<TextBox>("txtString");
            txtString.TextChanged += txtnewName_TextChanged;
            rbroot = Named<RadioButton>("rbroot");
            rbExtension = Named<RadioButton>("rbExtension");
            pnlReplaceText = Named<Border>("pnlReplaceText");
            txtFind = Named<TextBox>("txtFind");
            txtFind.TextChanged += txtnewName_TextChanged;
            txtReplace = Named<TextBox>("txtReplace");
            txtReplace.TextChanged += txtnewName_TextChanged;
            rbReplaceFierst = Named<RadioButton>("rbReplaceFierst");
            rbReplaceLast = Named<RadioButton>("rbReplaceLast");
            rbReplaceAll = Named<RadioButton>("rbReplaceAll");
            chkIgnoreCaseDuringFind = Named<CheckBox>("chkIgnoreCaseDuringFind");
            pnlStringUpperCase = Named<Border>("pnlStringUpperCase");
            pnlStringLowerCase = Named<Border>("pnlStringLowerCase");
            pnlStringTitleCase = Named<Border>("pnlStringTitleCase");
            pnlStartWithNumber = Named<Border>("pnlStartWithNumber");
            cmbxSpecialCharacter = Named<ComboBox>("cmbxSpecialCharacter");
            cmbxSpecial1 = Named<ComboBoxItem>("cmbxSpecial1");
            cmbxSpecial2 = Named<ComboBoxItem>("cmbxSpecial2");
            txtAddNumber = Named<TextBox>("txtAddNumber");
            // Same typed and pasted input handlers as txtBox.
            txtAddNumber.PreviewTextInput += textBoxValue_PreviewTextInput;
            txtAddNumber.AddHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(textBoxValue_Pasting));
            rbAtEnd = Named<RadioButton>("rbAtEnd");
            rbAtStart = Named<RadioButton>("rbAtStart");
            pnlGeneral = Named<Border>("pnlGeneral");
            pnInsertAT = Named<Border>("pnInsertAT");
            txtStringAT = Named<TextBox>("txtStringAT");
            txtStringAT.TextChanged += txtnewName_TextChanged;
            txtPosition = Named<TextBox>("txtPosition");
            // Same typed and pasted input handlers as txtBox and txtAddNumber.
            txtPosition.PreviewTextInput += textBoxValue_PreviewTextInput;
            txtPosition.AddHandler(DataObject.PastingEvent, new DataObjectPastingEventHandler(textBoxValue_Pasting));
            pnlMp3Pattern = Named<Border>("pnlMp3Pattern");
            cmbxMP3PattrnNewName = Named<ComboBox>("cmbxMP3PattrnNewName");
            // Changing the MP3 name pattern runs its own handler; the four pattern items are only
            // looked up.
            cmbxMP3PattrnNewName.SelectionChanged += cmbxMP3PattrnNewName_SelectionChanged;
            cmbxtitle_artist = Named<ComboBoxItem>("cmbxtitle_artist");
            cmbxartist_title = Named<ComboBoxItem>("cmbxartist_title");
            cmbxtitle_album = Named<ComboBoxItem>("cmbxtitle_album");
            cmbxalbum_title = Named<ComboBoxItem>("cmbxalbum_title");
            newTile_Artist = Named<StackPanel>("newTile_Artist");
            txtMp3Pattern = Named<TextBlock>("txtMp3Pattern");
            btnRefreshMp3List = Named<Button>("btnRefreshMp3List");
            // btnRefreshMp3List gets a Click handler; newTile_Artist and txtMp3Pattern are only
            // looked up.
            btnRefreshMp3List.Click += btnRefreshMp3List_Click;
            pnINewName = Named<Border>("pnINewName");
            txtnewName = Named<TextBox>("txtnewName");
            txtnewName.TextChanged += txtnewName_TextChanged;
            errorWarning = Named<Popup>("errorWarning");
            cmbxNameExtension = Named<ComboBox>("cmbxNameExtension");
            // cmbxNameExtension gets SelectionChanged, while cmbxDate and the date radio buttons
            // below get no handler here.
            cmbxNameExtension.SelectionChanged += cmbxNameExtension_SelectionChanged;
            cmbxName = Named<ComboBoxItem>("cmbxName");
            cmbxExtension = Named<ComboBoxItem>("cmbxExtension");
            newNameIncCondition = Named<StackPanel>("newNameIncCondition");
            rbNumber = Named<RadioButton>("rbNumber");
            pnlDateTime = Named<Border>("pnlDateTime");
            cmbxDate = Named<ComboBox>("cmbxDate");
            cmbxStart = Named<ComboBoxItem>("cmbxStart");
            cmbxend = Named<ComboBoxItem>("cmbxend");
            rbCurrentDate = Named<RadioButton>("rbCurrentDate");
            rbCreatedDate = Named<RadioButton>("rbCreatedDate");
            btnAddRule = Named<Button>("btnAddRule");
            btnAddRule.Click += btnAddrule_Click;
            btnClearAllRules = Named<Button>("btnClearAllRules");
            btnClearAllRules.Click += btnClearAllRules_Click;
            screenDisable1 = Named<Rectangle>("screenDisable1");
            listBoxGDFiles = Named<ListBox>("listBoxGDFiles");
            listBox1 = Named<ListBox>("listBox1");
            listBoxFolders = Named<ListBox>("listBoxFolders");
            listBoxMp3Files = Named<ListBox>("listBoxMp3Files");
            // listBoxMp3Files is the only one of the four rule lists with its own SelectionChanged
            // handler; all four share the rule removal click handler below.
            listBoxMp3Files.SelectionChanged += listBoxMp3Files_SelectionChanged;
            // The remove button of a rule entry sits in the item template, so its click is caught
            // on each rule list and handed on with the button as sender; its DataContext is the
            // Rules row.
            RoutedEventHandler removeRuleClick = (s, e) =>
            {
                // The is Button test passes Button and its subclasses but not ToggleButton,
                // RepeatButton, CheckBox or RadioButton. Those also raise ButtonBase.ClickEvent,
                // so clicking them inside a rule list does not reach btnRemoveRule_Click.
                if (e.OriginalSource is Button)
                {
                    // e.OriginalSource is the clicked button even though the handler sits on the
                    // list, so passing it as sender lets btnRemoveRule_Click read the button's
                    // DataContext.
                    btnRemoveRule_Click(e.OriginalSource, e);
                }
            };
            // One delegate instance serves all four lists; the click bubbles from the template
            // button up to its list. AddHandler is called without handledEventsToo, so a click
            // already marked handled lower down never arrives here.
            listBoxGDFiles.AddHandler(ButtonBase.ClickEvent, removeRuleClick);
            listBox1.AddHandler(ButtonBase.ClickEvent, removeRuleClick);
            listBoxFolders.AddHandler(ButtonBase.ClickEvent, removeRuleClick);
            listBoxMp3Files.AddHandler(ButtonBase.ClickEvent, removeRuleClick);
            BtnFileRenameMode = Named<ToggleButton>("BtnFileRenameMode");
            // Click runs on every user click, whether the toggle becomes checked or unchecked.
            // Checked runs only when it becomes checked, including when code sets IsChecked. On a
            // user click the toggle changes state before Click is raised, so the Checked handler
            // runs before FileMode_Click.
            BtnFileRenameMode.Click += FileMode_Click;
            BtnFileRenameMode.Checked += BtnFileRenameMode_Checked;
            imgRenameNormal = Named<Image>("imgRenameNormal");
            imgRenameSelcted = Named<Image>("imgRenameSelcted");
            BtnCloudMode = Named<ToggleButton>("BtnCloudMode");
            BtnCloudMode.Click += FileMode_Click;
            BtnCloudMode.Checked += BtnCloudMode_Checked;
            imgcloudNormal = Named<Image>("imgcloudNormal");
            imgCloudSelected = Named<Image>("imgCloudSelected");
            BtnMusicFixerMode = Named<ToggleButton>("BtnMusicFixerMode");
            BtnMusicFixerMode.Click += FileMode_Click;
            BtnMusicFixerMode.Checked += BtnMusicFixerMode_Checked;
            imgMusicNormal = Named<Image>("imgMusicNormal");
            imgMusicSelected = Named<Image>("imgMusicSelected");
            BtnFileOrganize = Named<ToggleButton>("BtnFileOrganize");
            BtnFileOrganize.Click += FileMode_Click;
            // BtnFileOrganize's Checked event runs BtnFileMoveMode_Checked, the same handler that
            // BtnFileMoveMode uses below.
            BtnFileOrganize.Checked += BtnFileMoveMode_Checked;
            imgOrganizeNormal = Named<Image>("imgOrganizeNormal");
            imgOrganizeSelected = Named<Image>("imgOrganizeSelected");
            BtnFileMoveMode = Named<ToggleButton>("BtnFileMoveMode");
            BtnFileMoveMode.Click += FileMode_Click;
            BtnFileMoveMode.Checked += BtnFileMoveMode_Checked;
            imgMoveNormal = Named<Image>("imgMoveNormal");
            imgMoveSelected = Named<Image>("imgMoveSelected");
            BtnFileCopyMode = Named<ToggleButton>("BtnFileCopyMode");
            // BtnFileCopyMode gets only the shared Click handler; no Checked handler is attached
            // to it here.
            BtnFileCopyMode.Click += FileMode_Click;
            imgCopyNormal = Named<Image>("imgCopyNormal");
            imgCopySelected = Named<Image>("imgCopySelected");
            imgGoogleDrive = Named<Image>("imgGoogleDrive");
            lblmsgInfoMp3 = Named<Label>("lblmsgInfoMp3");
            tabDetailedoverview = Named<TabControl>("tabDetailedoverview");
            // SelectionChanged is a bubbling routed event. If any list, list view or combo box
            // sits inside this tab control, its selection changes reach this handler as well as
            // tab switches. Loaded runs after ConnectNamedElements has finished.
            tabDetailedoverview.SelectionChanged += tabDetailedoverview_SelectionChanged;
            tabDetailedoverview.Loaded += tabDetailedoverview_Loaded;
            tabFIle = Named<TabItem>("tabFIle");
            txtTabFIles = Named<TextBlock>("txtTabFIles");
            tabfolders = Named<TabItem>("tabfolders");
            txtTabFolders = Named<TextBlock>("txtTabFolders");
            tabmp3 = Named<TabItem>("tabmp3");
            btnBulkTagRenaming = Named<Button>("btnBulkTagRenaming");
            // btnBulkTagRenaming is handled on Click, btnAllSongs only on Checked, so unchecking
            // btnAllSongs runs nothing.
            btnBulkTagRenaming.Click += btnBulkTagRenaming_Click;
            btnAllSongs = Named<ToggleButton>("btnAllSongs");
            btnAllSongs.Checked += btnAllSongs_Checked;
            txtAlertTags = Named<TextBlock>("txtAlertTags");
            grdPopUp = Named<Grid>("grdPopUp");
            lstSelectMenu = Named<ListBox>("lstSelectMenu");
            // A ListBoxItem handles MouseLeftButtonDown itself to select, so each filter item is
            // wired on the preview event; the handler reads the item's Tag.
            foreach (ListBoxItem filterItem in lstSelectMenu.Items.OfType<ListBoxItem>())
            {
                filterItem.PreviewMouseLeftButtonDown += lstSelectMenu_MouseLeftButtonDown;
            }
            lbiAllSongs = Named<TextBlock>("lbiAllSongs");
            imgMissingTitlea = Named<Image>("imgMissingTitlea");
            imgMissingTitle = Named<Image>("imgMissingTitle");
            lbiTitleMissing = Named<TextBlock>("lbiTitleMissing");
            imgMissingArtista = Named<Image>("imgMissingArtista");
            imgMissingArtist = Named<Image>("imgMissingArtist");
            lbiMsiingArtist = Named<TextBlock>("lbiMsiingArtist");
            imgMissingAlbuma = Named<Image>("imgMissingAlbuma");
            imgMissingAlbum = Named<Image>("imgMissingAlbum");
            lbiMissingAlbum = Named<TextBlock>("lbiMissingAlbum");
            imgMissingYeara = Named<Image>("imgMissingYeara");
            imgMissingYear = Named<Image>("imgMissingYear");
            lbiMissingYear = Named<TextBlock>("lbiMissingYear");
            imgMissingGenera = Named<Image>("imgMissingGenera");
            imgMissingGener = Named<Image>("imgMissingGener");
            lbiMissingGener = Named<TextBlock>("lbiMissingGener");
            imgMissingAlbumArta = Named<Image>("imgMissingAlbumArta");
            imgMissingAlbumArt = Named<Image>("imgMissingAlbumArt");
            lbiMissingAlbumArt = Named<TextBlock>("lbiMissingAlbumArt");
            pnlAuth = Named<StackPanel>("pnlAuth");
            txtUserAccount = Named<TextBlock>("txtUserAccount");
            btnSignOut = Named<Button>("btnSignOut");
            // btnSignOut and btnOpenFolder each get their own Click handler; pnlAuth and
            // txtUserAccount are only looked up.
            btnSignOut.Click += btnSignOut_Click;
            btnOpenFolder = Named<Button>("btnOpenFolder");
            btnOpenFolder.Click += btnOpenFolder_Click;
            txtAddFiles = Named<TextBlock>("txtAddFiles");
            lblMessage = Named<Label>("lblMessage");
            radiofiles = Named<RadioButton>("radiofiles");
            // radiofiles and radiofolders are handled only on Checked, so a handler runs when its
            // button becomes checked and nothing runs when it is cleared. radioItuneMusic is
            // looked up as a Button and handled on Click.
            radiofiles.Checked += radiofiles_Checked_1;
            radiofolders = Named<RadioButton>("radiofolders");
            radiofolders.Checked += radiofolders_Checked;
            radioItuneMusic = Named<Button>("radioItuneMusic");
            radioItuneMusic.Click += radioItuneMusic_Click;
            lblRules = Named<Label>("lblRules");
            cmboxMovepattern = Named<ComboBox>("cmboxMovepattern");
            // cmboxMovepattern gets SelectionChanged; its replace and newCopy items are only
            // looked up.
            cmboxMovepattern.SelectionChanged += cmboxMovepattern_SelectionChanged;
            replace = Named<ComboBoxItem>("replace");
            newCopy = Named<ComboBoxItem>("newCopy");
            ChkShowImagePriview = Named<CheckBox>("ChkShowImagePriview");
            // Both state changes of the preview check box have their own handler, so checking and
            // clearing it each run code.
            ChkShowImagePriview.Checked += ChkShowImagePriview_Checked;
            ChkShowImagePriview.Unchecked += ChkShowImagePriview_Unchecked;
            previewGrid = Named<Border>("previewGrid");
            McMediaElement = Named<MediaElement>("McMediaElement");
            // MediaOpened is raised once the media has loaded, MediaEnded when playback reaches
            // the end, and MediaFailed when loading or playback hits an error.
            McMediaElement.MediaOpened += Element_MediaOpened;
            McMediaElement.MediaEnded += Element_MediaEnded;
            McMediaElement.MediaFailed += Media_MediaFailed;
            mediaButtons = Named<StackPanel>("mediaButtons");
            // OfType keeps only Image children, so other child kinds do not shift the index. For
            // children [Image, TextBlock, Image, Image], indexes 0 to 2 are the three images. With
            // fewer than three images none is wired, and any image after the third gets no
            // handler.
            var mediaImages = mediaButtons.Children.OfType<Image>().ToList();
            if (mediaImages.Count >= 3)
            {
                // Image has no Click event, so MouseDown is used. It is raised for any mouse
                // button, not only the left one.
                mediaImages[0].MouseDown += OnMouseDownPlayMedia;
                mediaImages[1].MouseDown += OnMouseDownPauseMedia;
                mediaImages[2].MouseDown += OnMouseDownStopMedia;
            }
            pnlOther = Named<Border>("pnlOther");
            perviewImage = Named<Image>("perviewImage");
            pnlImage = Named<Border>("pnlImage");
            perviewImageType = Named<Image>("perviewImageType");
            pnlMainInfo = Named<StackPanel>("pnlMainInfo");
            pnlGetMainInfo = Named<StackPanel>("pnlGetMainInfo");
            fileName = Named<TextBlock>("fileName");
            fileDIrectory = Named<TextBlock>("fileDIrectory");
            fileSize = Named<TextBlock>("fileSize");
            fileExtension = Named<TextBlock>("fileExtension");
            fileAttribute = Named<TextBlock>("fileAttribute");
            fileCreated = Named<TextBlock>("fileCreated");
            fileLastWriteTime = Named<TextBlock>("fileLastWriteTime");
            imgMmp3ImgPreview = Named<Image>("imgMmp3ImgPreview");
            imgHeightWidth = Named<TextBlock>("imgHeightWidth");
            imgResolution = Named<TextBlock>("imgResolution");
            imgSizeInPixel = Named<TextBlock>("imgSizeInPixel");
            imgDateTaken = Named<TextBlock>("imgDateTaken");
            ImgLoadingFiles = Named<Image>("ImgLoadingFiles");
            listMp3Files = Named<ListView>("listMp3Files");
            // listMp3Files gets SelectionChanged and ContextMenuOpening; ContextMenuOpening is
            // raised before its menu is shown.
            listMp3Files.SelectionChanged += ListViewMp3Files_SelectionChanged;
            listMp3Files.ContextMenuOpening += Mp3ListViewFiles_ContextMenuOpening;
            // The tag button of each row is a Button in the cell template; column headers and the
            // row check boxes are other ButtonBase kinds and are let through.
            listMp3Files.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                if (e.OriginalSource is Button)
                {
                    // As with the rule lists, the row's button is passed as sender instead of the
                    // list view, so SingleItemUpdate_Click can read that row's DataContext.
                    SingleItemUpdate_Click(e.OriginalSource, e);
                }
            }));
            menuMp3Open = Named<MenuItem>("menuMp3Open");
            menuMp3Open.Click += menuMp3Open_Click;
            menuMp3OpenFileLocation = Named<MenuItem>("menuMp3OpenFileLocation");
            menuMp3OpenFileLocation.Click += menuMp3OpenFileLocation_Click;
            menuMp3OpenProperties = Named<MenuItem>("menuMp3OpenProperties");
            menuMp3OpenProperties.Click += menuMp3OpenProperties_Click;
            myM3Grid = Named<GridView>("myM3Grid");
            mp3FileName = Named<GridViewColumn>("mp3FileName");
            mp3FileNewName = Named<TextBlock>("mp3FileNewName");
            mp3FileStatus = Named<TextBlock>("mp3FileStatus");
            ListViewFiles = Named<ListView>("ListViewFiles");
            // Unlike the handlers on the other lists, no filter is applied here. Every ButtonBase
            // click inside ListViewFiles reaches gridviewColumnHeader_click with ListViewFiles as
            // sender and the clicked element in e.OriginalSource, so the handler must tell the
            // sources apart.
            ListViewFiles.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler(gridviewColumnHeader_click));
            ListViewFiles.SelectionChanged += ListViewFiles_SelectionChanged;
            // ContextMenuOpening is raised before the menu is shown, so its handler runs ahead of
            // any menu item's Click.
            ListViewFiles.ContextMenuOpening += ListViewFiles_ContextMenuOpening;
            menuOpen = Named<MenuItem>("menuOpen");
            menuOpen.Click += menuOpen_Click;
            menuOpenFileLocation = Named<MenuItem>("menuOpenFileLocation");
            menuOpenFileLocation.Click += menuOpenFileLocation_Click;
            menuRemove = Named<MenuItem>("menuRemove");
            menuRemove.Click += menuRemove_Click;
            menuOpenProperties = Named<MenuItem>("menuOpenProperties");
            // All four menu items of ListViewFiles are wired; menuRemove is the only item without
            // a counterpart in the MP3 list's menu.
            menuOpenProperties.Click += menuOpenProperties_Click;
            myGrid = Named<GridView>("myGrid");
            col1 = Named<GridViewColumn>("col1");
            abcd = Named<TextBlock>("abcd");
            c = Named<TextBlock>("c");
            helperField = Named<Grid>("helperField");
            txtTotalFiles = Named<TextBlock>("txtTotalFiles");
            btnClearList = Named<Button>("btnClearList");
            // btnClearList gets its own Click handler; helperField and txtTotalFiles are only
            // looked up.
            btnClearList.Click += btnClearList_Click;
            btnUnSelectAll = Named<Button>("btnUnSelectAll");
            // btnUnSelectAll's click is handled by btnListSelection_Click.
            btnUnSelectAll.Click += btnListSelection_Click;
            abc = Named<StackPanel>("abc");
            Step2MoveCopy = Named<TextBlock>("Step2MoveCopy");
            destPath = Named<Label>("destPath");
            outputDirectoryText = Named<TextBox>("outputDirectoryText");
            // The two output directory boxes report text changes to separate handlers, so each
            // box's handler runs on every edit of that box.
            outputDirectoryText.TextChanged += outputDirectoryText_TextChanged;
            outputDirectoryFoldersText = Named<TextBox>("outputDirectoryFoldersText");
            outputDirectoryFoldersText.TextChanged += outputDirectoryFoldersText_TextChanged;
            btnOutputDirectory = Named<Button>("btnOutputDirectory");
            btnOutputDirectory.Click += btnOutputDirectory_Click;
            taskOperate = Named<Button>("taskOperate");
            // taskOperate is handled by btnMainOperation; Step2MoveCopy and destPath above are
            // only looked up.
            taskOperate.Click += btnMainOperation;
            chekRegistration = Named<Button>("chekRegistration");
            // chekRegistration and Registered have separate Click handlers.
            chekRegistration.Click += chekRegistration_Click;
            Registered = Named<Button>("Registered");
            Registered.Click += Registered_Click;
            btnAbout = Named<Button>("btnAbout");
            // btnAbout, btnLongPathResolver, btnHistory and btnSettings each get their own Click
            // handler; btnSettings is the last element wired.
            btnAbout.Click += btnAbout_Click;
            btnLongPathResolver = Named<Button>("btnLongPathResolver");
            btnLongPathResolver.Click += btnLongPathResolver_Click;
            btnHistory = Named<Button>("btnHistory");
            btnHistory.Click += btnHistory_Click;
            btnSettings = Named<Button>("btnSettings");
            btnSettings.Click += btnSettings_Click;
        }

        #endregion
    }
}
