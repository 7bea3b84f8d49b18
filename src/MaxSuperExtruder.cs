/*
 * Hosts a WPF tool window inside Max and relays traffic in both directions. StartGui builds the
 * window, wires its controls to static handlers and resolves file paths once. It then applies host
 * colours, icons, saved settings, language texts and presets, in that order. User actions leave as
 * public static Mxs_ events and spinner changes as MAXScript commands. Script code pushes state
 * back through the SetValue_, Extruder_, Controls_ and UpdateGui methods, most of which raise the
 * shared MxsEventLocked flag so those control changes are not echoed back. Presets, settings and
 * texts live in three XML files stamped with Version; a missing or stale file is rewritten with
 * defaults, and a stale one is first kept as .old.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Autodesk.Windows;
using ManagedServices;
using WPFCustomControls;

namespace SuperExtruder
{
    /// <summary>
    /// Everything here is static, so there is at most one GuiWindow at a time. All state (presets,
    /// selection index, window position, lock flag, clone counters) outlives a closed window and
    /// carries into the next StartGui. Public members are called from script code and mostly assume
    /// StartGui has already created the window, since they dereference GuiWindow without a null
    /// check. AddBetaFunction and the shared-parameter pair check for a missing window, and
    /// SelectedParams catches a failed save.
    /// </summary>
    public static class MaxSuperExtruder
    {
        #region Constants

        /// <summary>
        /// Number of slots in each preset array in startParams. Slot 0 is the name (String). Slots
        /// 1 to 7 are Single values for rotation, taper curve, taper, twist, relax, spline start
        /// offset and control size. Slots 8 to 11 are Int32 values for curve type, number of
        /// controls, number of segments and the shared-parameter mask. Slot 12 is the Boolean
        /// use-relax flag. SaveUserFile, LoadDefaultExtruderParams, CreateDefaultUserFile and
        /// AskSave all rely on this order, and the loader only accepts a preset once this many
        /// slots have been counted.
        /// </summary>
        private const int serializeElementsCount = 13;
        /// <summary>
        /// Build revision shown only in Title, formatted with two digits, so 4 appears as rev04; it
        /// plays no part in the Version value stamped into the XML files.
        /// </summary>
        private const int sbuildrev = 4;
        /// <summary>
        /// File names of the preset, language and settings XML files. DoInitOnce joins all three to
        /// the same directory to build userFullPath, langFullPath and settingsFullPath, so the
        /// files always sit side by side.
        /// </summary>
        private const string userFile = "SuperExtruderUserDefault.xml";
        private const string langFile = "SuperExtruderLang.xml";
        private const string settingFile = "SuperExtruderSettings.xml";

        #endregion Constants

        #region Members

        /// <summary>
        /// Preset list, one object array per preset in the 13-slot layout described at
        /// serializeElementsCount. Index 0 is the preset that cannot be deleted and that may ask
        /// for confirmation before being overridden. The list feeds the Ctrl_UserSettings combo,
        /// whose item order must match it because iSelectedParams indexes both.
        /// </summary>
        private static List<Object[]> startParams = new List<object[]>();
        /// <summary>
        /// The single window instance, null until the first StartGui. Each StartGui creates a fresh
        /// window, so anything put into the previous window, such as beta function names or
        /// extruder entries, does not carry over.
        /// </summary>
        private static SuperExtruderGui GuiWindow = null;
        /// <summary>
        /// Handle of the host's main window, fetched once and then reused as the owner of every
        /// window created later. While it stays IntPtr.Zero, StartGui retries the lookup and builds
        /// no window.
        /// </summary>
        private static IntPtr maxHwnd = IntPtr.Zero;
        /// <summary>
        /// Remembers whether checkBox1 to checkBox6 are currently shown, so SwitchInterfaceAttached
        /// only touches their Visibility when clone-edit mode actually switches.
        /// </summary>
        private static bool SharedVisible = false;
        /// <summary>
        /// When true, control events caused by code are swallowed: every handler that raises an
        /// Mxs_ event checks it first. The script-facing setters raise it around their writes so a
        /// value pushed from script is not sent back to script. It is a plain flag, not a counter,
        /// and the setters set it back to false rather than restoring its previous value.
        /// </summary>
        private static bool MxsEventLocked = false;

        // saved variables
        private static string langFullPath = null;
        /// <summary>
        /// Full paths of the three XML files, null until DoInitOnce runs. StartGui always runs
        /// DoInitOnce before the first load, so only SelectedParams can reach the writer with a
        /// null path, and it then falls back to an unsaved default.
        /// </summary>
        private static string userFullPath = null;
        private static string settingsFullPath = null;
        /// <summary>
        /// Index of the chosen preset in both startParams and Ctrl_UserSettings, saved as
        /// UserSettings in the settings file. It can hold -1 after the combo loses its selection,
        /// or any number read from the file. Readers such as SelectedParams and
        /// LoadDefaultExtruderParams therefore range-check it before indexing.
        /// </summary>
        private static int iSelectedParams = 0;
        /// <summary>
        /// Whether overriding preset 0 in AskSave asks for confirmation. Only LoadSettings changes
        /// it, from the AskToOverride element, and a rebuilt settings file writes True.
        /// </summary>
        private static bool askToOverride = false;

        /// <summary>
        /// Set once the file paths are resolved, so later StartGui calls skip DoInitOnce unless
        /// reInit is passed.
        /// </summary>
        private static bool initOnceState = false;
        /// <summary>
        /// Expanded state for Ctrl_ExpanderExtrSettings as read from the settings file. It is held
        /// here and applied in gui_Loaded, after the window has loaded, instead of being set on the
        /// control while the file is read.
        /// </summary>
        private static bool expanderSpinOpen = true;
        /// <summary>
        /// Window position used when StartGui creates a window, refreshed from the window in
        /// SaveSettings. LoadSettings runs after StartGui has placed the window, so a position read
        /// from the file is kept here and takes effect on the next window created.
        /// </summary>
        private static double guiStartLeft = 10;
        private static double guiStartTop = 10;

        #endregion Members

        #region Accesors

        #region Public

        /// <summary>
        /// Raised from gui_Loaded each time a new window finishes loading, with that window as
        /// sender and null event arguments.
        /// </summary>
        public static event EventHandler OnOpen;

        /// <summary>
        /// Prefix for the clone label, written as '&lt;CloneText&gt; - &lt;index&gt;' by
        /// SetValue_SelectedCloneId. LoadLanguage replaces it from interface01, and the label only
        /// shows the new text at the next SetValue_SelectedCloneId call.
        /// </summary>
        private static string CloneText = "Clone";
        /// <summary>
        /// Built once in the static constructor and reused as the caption of every message box this
        /// class shows.
        /// </summary>
        public static string Title { get; private set; }
        /// <summary>
        /// Name of the language whose Interface and Tooltip sections LoadLanguage applies. It
        /// starts as English, is overwritten from the settings file and by the language combo, and
        /// is saved back by SaveSettings.
        /// </summary>
        public static string Language { get; private set; }
        /// <summary>
        /// Four-part version text that keeps Revision as its own field; the XML files never use it.
        /// </summary>
        public static String AsmVersion { get; private set; }
        /// <summary>
        /// Numeric version written into all three XML files and compared with Equals on load; a
        /// file whose Version attribute parses to any other value is treated as stale and rebuilt.
        /// </summary>
        public static Double Version { get; private set; }
        /// <summary>
        /// True between a successful StartGui and CloseGui. StartGui does nothing while it is set,
        /// so only one window is open at a time.
        /// </summary>
        public static Boolean Open { get; internal set; }

        /// <summary>
        /// Number of clones of the current extruder as last reported by script. Clone indices run
        /// from 0 to CloneCount inclusive, which is the range the prev and next clone handlers
        /// cycle through.
        /// </summary>
        public static int CloneCount { get; private set; }
        /// <summary>
        /// Clone index last pushed by SetValue_SelectedCloneId. SwitchInterfaceAttached enables
        /// Ctrl_RemCurrentClone only when this is not 0, and SwitchInterfaceNoExtruder resets it to
        /// 0.
        /// </summary>
        public static int SelectedClone { get; private set; }

        /// <summary>
        /// Returns the current preset and never indexes out of range. If the list is empty, it
        /// first creates the default preset, saving it to disk if possible. If the index is out of
        /// range, it returns preset 0.
        /// </summary>
        public static Object[] SelectedParams
        {
            get
            {
                if (startParams.Count == 0)
                {
                    // Saving can throw, for instance while userFullPath is still null before
                    // DoInitOnce. The catch rebuilds the same default in memory without writing,
                    // so the getter still has a preset to return.
                    try
                    {
                        CreateDefaultUserFile(true);
                    }
                    catch { CreateDefaultUserFile(false); }
                    return startParams[0];
                }
                else
                if (iSelectedParams < 0 || iSelectedParams >= startParams.Count)
                {
                    // Covers -1, which the preset combo handler stores when the selection is
                    // cleared, and indices read from the settings file that exceed the preset
                    // count.
                    return startParams[0];
                }
                else
                    return startParams[iSelectedParams];
            }
        }

        #endregion Public

        #endregion Accesors

        #region Constructors

        /// <summary>
        /// Runs before the first use of the class, so Version, Title and the spinner hook all exist
        /// before any window is built.
        /// </summary>
        static MaxSuperExtruder()
        {
            Language = "English";
            AssemblyName an = Assembly.GetExecutingAssembly().GetName();
            try
            {
                // Builds the number from 'Major.MinorBuild' with no separator between Minor and
                // Build: parts 1, 2 and 3 give the text '1.23' and the value 1.23. Revision is
                // left out here and only kept in AsmVersion.
                Version = Double.Parse(String.Format("{0}.{1}{2}", an.Version.Major, an.Version.Minor, an.Version.Build));
                AsmVersion = String.Format("{0}.{1}{2}.{3}", an.Version.Major, an.Version.Minor, an.Version.Build, an.Version.Revision);
            }
            catch
            {
                // If the version cannot be read or parsed, Version falls back to 0 and AsmVersion
                // to a marker text, and the rest of the constructor still runs.
                Version = 0;
                AsmVersion = "- Error -";
            }
            // Uses Version before the adjustment below, so with the value 1.23 the title reads
            // 'SuperExtruder v1.23 rev04'.
            Title = string.Format("SuperExtruder v{0} rev{1:D2}", Version, sbuildrev);
            // From here on Version carries an extra 0.0004, so 1.23 becomes 1.2304. This adjusted
            // value is what the XML files are stamped with and compared against, while Title keeps
            // the unadjusted number.
            Version += 0.0004;
            // Subscribed once per process through SuperExtruderGui's static event. The handler
            // lays out the spinners of whichever window is the sender, so every new window gets
            // them without resubscribing.
            SuperExtruderGui.OnSpinnerInit += new EventHandler(MaxSuperExtruder_OnSpinnerInit);
        }

        #endregion Constructors

        #region Interface - Methods

        #region Public

        /// <summary>
        /// Adds a name to the beta function combo of the current window. Calls made while no window
        /// exists are dropped, and empty or already listed names are ignored. StartGui builds a new
        /// window each time, so names must be added again after reopening. The name must not be
        /// null, since Equals is called on it.
        /// </summary>
        public static void AddBetaFunction(string function)
        {
            if (GuiWindow != null && !function.Equals(string.Empty) && !GuiWindow.Ctrl_BetaFuncList.Items.Contains(function))
            {
                GuiWindow.Ctrl_BetaFuncList.Items.Add(function);
            }
        }

        /// <summary>
        /// Wraps the image at the given URI in a brush that keeps the image's own size
        /// (Stretch.None), centred in the area it fills; load errors are left to the caller.
        /// </summary>
        public static ImageBrush GetBrushFromPath(Uri uPath)
        {
            BitmapImage bitmapImg = new BitmapImage(uPath);
            ImageBrush ImgBrush = new ImageBrush();
            ImgBrush.Stretch = Stretch.None;
            ImgBrush.AlignmentX = AlignmentX.Center;
            ImgBrush.AlignmentY = AlignmentY.Center;
            ImgBrush.ImageSource = bitmapImg;
            // Freezing makes the brush read-only, which lets WPF share it and use it across
            // threads; the check skips brushes that cannot be frozen.
            if (ImgBrush.CanFreeze) ImgBrush.Freeze();
            return ImgBrush;
        }

        /// <summary>
        /// Sets the background image of each icon button from .ico files in the given folder, and
        /// does nothing if the folder does not exist. One file can serve several buttons:
        /// Plus_numeric.ico, for example, goes to ShiftMaskUp, AddNewClone and DuplicateChain.
        /// </summary>
        private static void SetMaxIconsDir(string path)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(path);
            if (dirInfo.Exists)
            {
                try
                {
                    // All assignments share one try block, so the first file that fails to load
                    // stops the rest. Buttons after it keep their previous background, and the
                    // error text is shown once.
                    GuiWindow.Ctrl_SelectFromFace.Background = GetBrushFromPath(new Uri(path + "\\target_weld.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EnableHideSpline.Background = GetBrushFromPath(new Uri(path + "\\color_alpha.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_ShiftMaskUp.Background = GetBrushFromPath(new Uri(path + "\\Plus_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_ShiftMaskDown.Background = GetBrushFromPath(new Uri(path + "\\minus_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_RotateMaskLeft.Background = GetBrushFromPath(new Uri(path + "\\lessthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_RotateMaskRight.Background = GetBrushFromPath(new Uri(path + "\\greaterthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_AddExtruder.Background = GetBrushFromPath(new Uri(path + "\\growloop_selectringloop.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_RemExtruder.Background = GetBrushFromPath(new Uri(path + "\\cancel_paintsoftselection.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_AttachToPoly.Background = GetBrushFromPath(new Uri(path + "\\attach_geometry.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_DetachFromPoly.Background = GetBrushFromPath(new Uri(path + "\\cancel_paintsoftselection.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_StartExtrude.Background = GetBrushFromPath(new Uri(path + "\\branches.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CommitExtrude.Background = GetBrushFromPath(new Uri(path + "\\collapse_geometry.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EditCurve_Twist.Background = GetBrushFromPath(new Uri(path + "\\pushpull_paintdeform.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EditCurve_Taper.Background = GetBrushFromPath(new Uri(path + "\\pushpull_paintdeform.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EditCurve_Rotation.Background = GetBrushFromPath(new Uri(path + "\\pushpull_paintdeform.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EditCurve_Relax.Background = GetBrushFromPath(new Uri(path + "\\pushpull_paintdeform.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EditCurve_Curve.Background = GetBrushFromPath(new Uri(path + "\\pushpull_paintdeform.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EnableFreeze.Background = GetBrushFromPath(new Uri(path + "\\displayfrozenobjects_sceneexplorer.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EnableTurboSmooth.Background = GetBrushFromPath(new Uri(path + "\\isolinedisplay_nurms.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_EnableRelax.Background = GetBrushFromPath(new Uri(path + "\\shaded_softselection.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CurveTypeA.Background = GetBrushFromPath(new Uri(path + "\\splines_16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CurveTypeB.Background = GetBrushFromPath(new Uri(path + "\\splines_16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CurveTypeC.Background = GetBrushFromPath(new Uri(path + "\\splines_16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CurveTypeD.Background = GetBrushFromPath(new Uri(path + "\\splines_16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_Interpolate.Background = GetBrushFromPath(new Uri(path + "\\stepmode_selectringloop.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_AddPolyMod.Background = GetBrushFromPath(new Uri(path + "\\face_constraints_16x16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_ManualRealign.Background = GetBrushFromPath(new Uri(path + "\\normal_constraints.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_AddNewClone.Background = GetBrushFromPath(new Uri(path + "\\Plus_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_RemCurrentClone.Background = GetBrushFromPath(new Uri(path + "\\minus_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_RemAllClone.Background = GetBrushFromPath(new Uri(path + "\\cancel_paintsoftselection.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CustomButton2.Background = GetBrushFromPath(new Uri(path + "\\ring_selectringloop.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CustomButton3.Background = GetBrushFromPath(new Uri(path + "\\repeatlast_geometry.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_CustomButton4.Background = GetBrushFromPath(new Uri(path + "\\revert_paintsoftselection.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_DuplicateChain.Background = GetBrushFromPath(new Uri(path + "\\Plus_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_DeleteDuplicate.Background = GetBrushFromPath(new Uri(path + "\\cancel_paintsoftselection.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_ExecuteBetaFunction.Background = GetBrushFromPath(new Uri(path + "\\Noise.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_PrevControls.Background = GetBrushFromPath(new Uri(path + "\\lessthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_PrevExtruder.Background = GetBrushFromPath(new Uri(path + "\\lessthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_PrevClone.Background = GetBrushFromPath(new Uri(path + "\\lessthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_NextControls.Background = GetBrushFromPath(new Uri(path + "\\greaterthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_NextExtruder.Background = GetBrushFromPath(new Uri(path + "\\greaterthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_NextClone.Background = GetBrushFromPath(new Uri(path + "\\greaterthan_numeric.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_SaveOverride.Background = GetBrushFromPath(new Uri(path + "\\setProjectFolder_16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_SaveNew.Background = GetBrushFromPath(new Uri(path + "\\setProjectFolder_16.ico", UriKind.RelativeOrAbsolute));
                    GuiWindow.Ctrl_SaveDelete.Background = GetBrushFromPath(new Uri(path + "\\cancel_paintsoftselection.ico", UriKind.RelativeOrAbsolute));
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message, Title, MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Connects each control of a freshly built window to the static handlers below; StartGui
        /// calls it once per window, before any settings are loaded. A null window is ignored.
        /// Several controls share a handler: the four curve-type toggles, the nine shared-parameter
        /// checkboxes, the two save buttons and the nine float spinners each funnel into one
        /// method. That method tells them apart by sender or reads them all.
        /// </summary>
        private static void AddEventHandler(SuperExtruderGui gui)
        {
            if (gui != null)
            {
                #region Buttons

                // The Ctrl_ handlers wired here only relay to the public Mxs_ events; the actual
                // work happens in whatever script code subscribes to those events.
                gui.Ctrl_SelectFromFace.Click += new RoutedEventHandler(Ctrl_SelectFromFace_Click);

                // Selection changes in the extruder and control combos are forwarded as indices:
                // the extruder index one-based, the control index as it is.
                gui.Ctrl_ExtruderList.SelectionChanged += new SelectionChangedEventHandler(Ctrl_ExtruderList_SelectionChanged);
                gui.Ctrl_ControlList.SelectionChanged += new SelectionChangedEventHandler(Ctrl_ControlList_SelectionChanged);
                gui.Ctrl_AddExtruder.Click += new RoutedEventHandler(Ctrl_AddExtruder_Click);
                gui.Ctrl_RemExtruder.Click += new RoutedEventHandler(Ctrl_RemExtruder_Click);
                gui.Ctrl_AttachToPoly.Click += new RoutedEventHandler(Ctrl_AttachToPoly_Click);
                gui.Ctrl_DetachFromPoly.Click += new RoutedEventHandler(Ctrl_DetachFromPoly_Click);
                gui.Ctrl_CommitExtrude.Click += new RoutedEventHandler(Ctrl_CommitExtrude_Click);

                // Toggle buttons are wired for both Checked and Unchecked, so a single handler
                // sees every state change and passes the new IsChecked value on.
                gui.Ctrl_StartExtrude.Checked += new RoutedEventHandler(Ctrl_StartExtrude_ChangedState);
                gui.Ctrl_StartExtrude.Unchecked += new RoutedEventHandler(Ctrl_StartExtrude_ChangedState);

                gui.Ctrl_EnableFreeze.Checked += new RoutedEventHandler(Ctrl_EnableFreeze_ChangedState);
                gui.Ctrl_EnableFreeze.Unchecked += new RoutedEventHandler(Ctrl_EnableFreeze_ChangedState);

                gui.Ctrl_EnableTurboSmooth.Checked += new RoutedEventHandler(Ctrl_EnableTurboSmooth_ChangedState);
                gui.Ctrl_EnableTurboSmooth.Unchecked += new RoutedEventHandler(Ctrl_EnableTurboSmooth_ChangedState);

                gui.Ctrl_EnableRelax.Checked += new RoutedEventHandler(Ctrl_EnableRelax_ChangedState);
                gui.Ctrl_EnableRelax.Unchecked += new RoutedEventHandler(Ctrl_EnableRelax_ChangedState);

                gui.Ctrl_EnableHideSpline.Checked += new RoutedEventHandler(Ctrl_EnableHideSpline_ChangedState);
                gui.Ctrl_EnableHideSpline.Unchecked += new RoutedEventHandler(Ctrl_EnableHideSpline_ChangedState);

                // All four curve-type toggles feed one handler in both directions. That handler
                // makes them act as a group with one checked and turns the clicked one into a type
                // number from 1 to 4.
                gui.Ctrl_CurveTypeA.Checked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeB.Checked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeC.Checked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeD.Checked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeA.Unchecked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeB.Unchecked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeC.Unchecked += new RoutedEventHandler(Ctrl_CurveType_Changed);
                gui.Ctrl_CurveTypeD.Unchecked += new RoutedEventHandler(Ctrl_CurveType_Changed);

                gui.Ctrl_Interpolate.Checked += new RoutedEventHandler(Ctrl_Interpolate_ChangedState);
                gui.Ctrl_Interpolate.Unchecked += new RoutedEventHandler(Ctrl_Interpolate_ChangedState);

                gui.Ctrl_AddPolyMod.Click += new RoutedEventHandler(Ctrl_AddPolyMod_Click);
                gui.Ctrl_ManualRealign.Click += new RoutedEventHandler(Ctrl_ManualRealign_Click);

                gui.Ctrl_AddNewClone.Click += new RoutedEventHandler(Ctrl_AddNewClone_Click);
                gui.Ctrl_RemCurrentClone.Click += new RoutedEventHandler(Ctrl_RemCurrentClone_Click);
                gui.Ctrl_RemAllClone.Click += new RoutedEventHandler(Ctrl_RemAllClone_Click);

                // Ctrl_EditCurve_Curve is routed to the TaperCurve handler, so its clicks surface
                // as Mxs_EditCurve_TaperCurve_Click.
                gui.Ctrl_EditCurve_Curve.Click += new RoutedEventHandler(Ctrl_EditCurve_TaperCurve_Click);
                gui.Ctrl_EditCurve_Relax.Click += new RoutedEventHandler(Ctrl_EditCurve_Relax_Click);
                gui.Ctrl_EditCurve_Rotation.Click += new RoutedEventHandler(Ctrl_EditCurve_Rotation_Click);
                gui.Ctrl_EditCurve_Taper.Click += new RoutedEventHandler(Ctrl_EditCurve_Taper_Click);
                gui.Ctrl_EditCurve_Twist.Click += new RoutedEventHandler(Ctrl_EditCurve_Twist_Click);

                gui.Ctrl_CustomButton2.Click += new RoutedEventHandler(Ctrl_CustomButton2_Click);
                gui.Ctrl_CustomButton3.Click += new RoutedEventHandler(Ctrl_CustomButton3_Click);
                gui.Ctrl_CustomButton4.Click += new RoutedEventHandler(Ctrl_CustomButton4_Click);

                // Ctrl_DuplicateChain is routed to Ctrl_CustomButton6_Click, so its clicks surface
                // as Mxs_CustomButton6_Click.
                gui.Ctrl_DuplicateChain.Click += new RoutedEventHandler(Ctrl_CustomButton6_Click);
                gui.Ctrl_DeleteDuplicate.Click += new RoutedEventHandler(Ctrl_DeleteDuplicate_Click);

                // Changing the language re-reads the language file; the handler ignores a
                // selection that already equals Language.
                gui.Ctrl_LanguageList.SelectionChanged += new SelectionChangedEventHandler(Ctrl_LanguageList_SelectionChanged);

                #endregion Buttons

                #region Interface CheckStates

                #region Daemons

                // checkBox1 to checkBox9 all report through SharedParamsChanged. It sends the
                // combined bit mask from GetValue_SharedParams rather than the single box that
                // changed.
                gui.checkBox1.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox1.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox2.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox2.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox3.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox3.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox4.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox4.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox5.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox5.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox6.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox6.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox7.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox7.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox8.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox8.Unchecked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox9.Checked += new RoutedEventHandler(SharedParamsChanged);
                gui.checkBox9.Unchecked += new RoutedEventHandler(SharedParamsChanged);

                #endregion Daemons

                // Expanding and collapsing the script settings expander are both forwarded with
                // its new IsExpanded state. The other expanders are not wired; they are only saved
                // and restored through the settings file.
                gui.Ctrl_ExpanderSettings.Expanded += new RoutedEventHandler(Ctrl_ExpanderSettings_ExpChanged);
                gui.Ctrl_ExpanderSettings.Collapsed += new RoutedEventHandler(Ctrl_ExpanderSettings_ExpChanged);

                gui.Ctrl_NextControls.Click += new RoutedEventHandler(Ctrl_NextControls_Click);
                gui.Ctrl_PrevControls.Click += new RoutedEventHandler(Ctrl_PrevControls_Click);
                gui.Ctrl_NextExtruder.Click += new RoutedEventHandler(Ctrl_NextExtruder_Click);
                gui.Ctrl_PrevExtruder.Click += new RoutedEventHandler(Ctrl_PrevExtruder_Click);

                gui.Ctrl_ChkSegmentShiftUp.Checked += new RoutedEventHandler(Ctrl_ChkSegmentsShiftUp_ChangedState);
                gui.Ctrl_ChkSegmentShiftUp.Unchecked += new RoutedEventHandler(Ctrl_ChkSegmentsShiftUp_ChangedState);

                gui.Ctrl_ChkVerbose.Checked += new RoutedEventHandler(Ctrl_ChkVerbose_ChangedState);
                gui.Ctrl_ChkVerbose.Unchecked += new RoutedEventHandler(Ctrl_ChkVerbose_ChangedState);

                gui.Ctrl_ChkAllowMultipleParent.Checked += new RoutedEventHandler(Ctrl_ChkAllowMultipleParent_ChangedState);
                gui.Ctrl_ChkAllowMultipleParent.Unchecked += new RoutedEventHandler(Ctrl_ChkAllowMultipleParent_ChangedState);

                gui.Ctrl_ChkInterpolating.Checked += new RoutedEventHandler(Ctrl_ChkInterpolating_ChangedState);
                gui.Ctrl_ChkInterpolating.Unchecked += new RoutedEventHandler(Ctrl_ChkInterpolating_ChangedState);

                gui.Ctrl_ChkAutoAttach.Checked += new RoutedEventHandler(Ctrl_ChkAutoAttach_ChangedState);
                gui.Ctrl_ChkAutoAttach.Unchecked += new RoutedEventHandler(Ctrl_ChkAutoAttach_ChangedState);

                gui.Ctrl_ChkSelectLastExtruder.Checked += new RoutedEventHandler(Ctrl_ChkSelectLastExtruder_ChangedState);
                gui.Ctrl_ChkSelectLastExtruder.Unchecked += new RoutedEventHandler(Ctrl_ChkSelectLastExtruder_ChangedState);

                gui.Ctrl_ChkLinkSegsToCtrls.Checked += new RoutedEventHandler(Ctrl_ChkLinkSegsToCtrls_ChangedState);
                gui.Ctrl_ChkLinkSegsToCtrls.Unchecked += new RoutedEventHandler(Ctrl_ChkLinkSegsToCtrls_ChangedState);

                gui.Ctrl_ChkAutoRealign.Checked += new RoutedEventHandler(Ctrl_ChkAutoRealign_ChangedState);
                gui.Ctrl_ChkAutoRealign.Unchecked += new RoutedEventHandler(Ctrl_ChkAutoRealign_ChangedState);

                gui.Ctrl_ChkCommitUVMap.Checked += new RoutedEventHandler(Ctrl_ChkCommitUVMap_ChangedState);
                gui.Ctrl_ChkCommitUVMap.Unchecked += new RoutedEventHandler(Ctrl_ChkCommitUVMap_ChangedState);

                // Unlike the other checkboxes, the tooltip option is not forwarded to script; it
                // reloads the language file to set or clear every tooltip.
                gui.Ctrl_ChkToolTips.Checked += new RoutedEventHandler(Ctrl_ChkToolTips_Checked_Changed);
                gui.Ctrl_ChkToolTips.Unchecked += new RoutedEventHandler(Ctrl_ChkToolTips_Checked_Changed);

                gui.Ctrl_ChkFlashSelected.Checked += new RoutedEventHandler(Ctrl_ChkFlashSelected_ChangedState);
                gui.Ctrl_ChkFlashSelected.Unchecked += new RoutedEventHandler(Ctrl_ChkFlashSelected_ChangedState);

                gui.Ctrl_ChkCycleAllExtruder.Checked += new RoutedEventHandler(Ctrl_ChkCycleAllExtruder_ChangedState);
                gui.Ctrl_ChkCycleAllExtruder.Unchecked += new RoutedEventHandler(Ctrl_ChkCycleAllExtruder_ChangedState);

                #endregion Interface CheckStates

                #region Interface Others

                // Both save buttons share AskSave, which compares the sender with
                // Ctrl_SaveOverride to choose between replacing the selected preset and appending
                // a new one.
                gui.Ctrl_SaveNew.Click += new RoutedEventHandler(AskSave);
                gui.Ctrl_SaveOverride.Click += new RoutedEventHandler(AskSave);
                gui.Ctrl_SaveDelete.Click += new RoutedEventHandler(Ctrl_SaveDelete_Click);

                // Selecting a preset updates iSelectedParams and notifies script; the combo itself
                // is filled by LoadDefaultExtruderParams and AskSave.
                gui.Ctrl_UserSettings.SelectionChanged += new SelectionChangedEventHandler(Ctrl_UserSettings_SelectionChanged);

                // Clone navigation is computed locally from SelectedClone and CloneCount and sent
                // as a target index through Mxs_SelectClone_Click.
                gui.Ctrl_PrevClone.Click += new RoutedEventHandler(Ctrl_PrevClone_Click);
                gui.Ctrl_NextClone.Click += new RoutedEventHandler(Ctrl_NextClone_Click);

                gui.Ctrl_ShiftMaskDown.Click += new RoutedEventHandler(Ctrl_ShiftSelectionMaskDown_Click);
                gui.Ctrl_ShiftMaskUp.Click += new RoutedEventHandler(Ctrl_ShiftSelectionMaskUp_Click);

                gui.Ctrl_RotateMaskLeft.Click += new RoutedEventHandler(Ctrl_RotateMaskLeft_Click);
                gui.Ctrl_RotateMaskRight.Click += new RoutedEventHandler(Ctrl_RotateMaskRight_Click);

                gui.Ctrl_ExecuteBetaFunction.Click += new RoutedEventHandler(Ctrl_ExecuteBetaFunction_Click);

                #endregion Interface Others

                #region Interface Spinners

                // spn_CtrlNumbers and spn_Segments go to the integer handler and the other nine
                // spinners to the float handler. Both handlers send a MAXScript command built from
                // the spinner's MaxscriptCallback instead of raising an Mxs_ event.
                gui.spn_CtrlNumbers.ValueChanged += new EventHandler<EventArgs>(IntSpinner_ValueChanged);
                gui.spn_CtrlSize.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_Curve.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_InVec.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_Offset.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_OutVec.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_Relax.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_Rotation.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_Segments.ValueChanged += new EventHandler<EventArgs>(IntSpinner_ValueChanged);
                gui.spn_Taper.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);
                gui.spn_Twist.ValueChanged += new EventHandler<EventArgs>(FloatSpinner_ValueChanged);

                #endregion Interface Spinners

                // Loaded is raised after StartGui shows the window; its handler raises OnOpen and
                // applies the saved extruder settings expander state.
                gui.Loaded += new RoutedEventHandler(gui_Loaded);
            }
        }

        /// <summary>
        /// Chooses the folder for the three XML files: a SuperExtruder subfolder of the directory
        /// PathSDK returns for PLUGCFG when that subfolder already exists, otherwise the process's
        /// current working directory. The subfolder is not created here, so until it exists the
        /// files land in the current directory.
        /// </summary>
        private static void DoInitOnce()
        {
            DirectoryInfo dirInfo = new DirectoryInfo(PathSDK.GetDirectoryPath(PathSDK.DirectoryID.PLUGCFG) + "\\SuperExtruder");
            if (dirInfo.Exists)
            {
                // DirectoryInfo.FullName carries no trailing separator for this path, so exactly
                // one Path.DirectorySeparatorChar is inserted before each file name.
                langFullPath = dirInfo.FullName + Path.DirectorySeparatorChar + langFile;
                settingsFullPath = dirInfo.FullName + Path.DirectorySeparatorChar + settingFile;
                userFullPath = dirInfo.FullName + Path.DirectorySeparatorChar + userFile;
            }
            else
            {
                // The current directory is read at the moment this method runs, so its value
                // depends on the host's state at that StartGui.
                langFullPath = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + langFile;
                settingsFullPath = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + settingFile;
                userFullPath = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + userFile;
            }
            initOnceState = true;
        }

        /// <summary>
        /// Prepares each new window: host colours and style, button icons, ownership by the host
        /// window, then saved settings, language texts and presets. The order matters. LoadLanguage
        /// reads the tooltip checkbox and Language, which LoadSettings sets, and
        /// LoadDefaultExtruderParams restores the preset selection from the iSelectedParams that
        /// LoadSettings read.
        /// </summary>
        private static void DoInitAlways()
        {
            // Takes the host UI colour that CuiUpdater returns for index 0 and copies its alpha,
            // red, green and blue channels into the window background.
            System.Drawing.Color maxColor = CuiUpdater.GetInstance().GetMaxColor(0);
            GuiWindow.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(maxColor.A, maxColor.R, maxColor.G, maxColor.B));
            // Only the red channel decides between dark and light. A red value below 127, such as
            // 68, switches the window to its dark style and the dark icon set; 127 or more keeps
            // the light look.
            if (maxColor.R < 127) /*dark*/ GuiWindow.SetStyle(true);

            // The UI directory path is joined to the relative icon folder without adding a
            // separator, so it is expected to end with one. An empty result falls back to the
            // UI_ad directory and its ribbon icon folder.
            string sIconsPath = PathSDK.GetDirectoryPath(PathSDK.DirectoryID.UI);
            if (sIconsPath != string.Empty)
            {
                if (maxColor.R < 127)
                    SetMaxIconsDir(sIconsPath + @"Resources\Dark\Icons\Modeling");
                else
                    SetMaxIconsDir(sIconsPath + @"Resources\Light\Icons\Modeling");
            }
            else
            {
                sIconsPath = PathSDK.GetDirectoryPath(PathSDK.DirectoryID.UI_ad);
                SetMaxIconsDir(sIconsPath + @"Ribbon\Icons\Modeling");
            }

            // ConfigureWindowForMax prepares the window for the host. Setting the Win32 owner to
            // the host's main window makes it an owned window, which stays above its owner and is
            // minimised with it.
            AppSDK.ConfigureWindowForMax(GuiWindow);
            WindowInteropHelper wih = new WindowInteropHelper(GuiWindow);
            wih.Owner = maxHwnd;
            LoadSettings();
            LoadLanguage(GuiWindow.Ctrl_ChkToolTips.IsChecked.Value);
            // The language combo has just been filled by LoadLanguage, so the saved name can be
            // selected. The selection handler then finds Language among the added items and does
            // not reload the file.
            GuiWindow.Ctrl_LanguageList.SelectedItem = Language;
            GuiWindow.Ctrl_BetaFuncList.SelectedIndex = 0;

            // A missing or outdated preset file is rewritten here too, and any read error leaves
            // only the in-memory Default preset.
            LoadDefaultExtruderParams();
        }

        /// <summary>
        /// Saves the settings from the current window first, whether or not it is open, then closes
        /// the window if one is open. Open is cleared before Close, so anything reacting to the
        /// close already sees the tool as closed.
        /// </summary>
        public static void CloseGui()
        {
            SaveSettings();
            if (Open)
            {
                Open = false;
                MaxSuperExtruder.GuiWindow.Close();
            }
        }

        /// <summary>
        /// Opens the tool window if it is not already open. The host handle is fetched once and
        /// cached; while it is zero, no window is built and Open stays false, so a later call
        /// retries. Otherwise a new window is created at the stored position, wired, initialised
        /// and shown, and Open is set. reInit forces the file paths to be resolved again, which
        /// picks up a configuration folder created since the last resolution.
        /// </summary>
        public static void StartGui(Boolean reInit)
        {
            if (!MaxSuperExtruder.Open)
            {
                if (MaxSuperExtruder.maxHwnd == IntPtr.Zero)
                {
                    MaxSuperExtruder.maxHwnd = AppSDK.GetMaxHWND();
                }

                if (MaxSuperExtruder.maxHwnd != IntPtr.Zero)
                {
                    // A new window every time: GuiWindow is replaced, and the combos and lists
                    // start from the window's initial content until script fills them again.
                    MaxSuperExtruder.GuiWindow = new SuperExtruderGui();

                    MaxSuperExtruder.GuiWindow.Left = guiStartLeft;
                    MaxSuperExtruder.GuiWindow.Top = guiStartTop;

                    // Handlers are attached before DoInitAlways, so the check states that
                    // LoadSettings restores pass through the Ctrl_ handlers with MxsEventLocked
                    // false and reach any Mxs_ subscribers already attached. A change to the
                    // tooltip checkbox at that point also reloads the language file.
                    AddEventHandler(MaxSuperExtruder.GuiWindow);

                    // Only a first start or reInit resolves file paths; the settings, language and
                    // preset files are read on every start in DoInitAlways.
                    if (reInit || !initOnceState)
                    {
                        DoInitOnce();
                    }
                    DoInitAlways();

                    // Show is non-modal, so StartGui returns while the window stays open; Open is
                    // set only after initialisation and Show have both returned.
                    GuiWindow.Show();
                    Open = true;
                }
            }
        }

        /// <summary>
        /// Gui Switcher
        /// </summary>
        /// <param name="attached">is the selected extruder attached to a poly</param>
        /// <param name="isextruding">is the selected extruder extruding</param>
        /// <param name="hasclone">has the selected extruder clones</param>
        /// <param name="isCloneEdit">user is editing one of clones</param>
        private static void SwitchInterfaceAttached(bool attached, bool isextruding, bool hasclone, bool isCloneEdit)
        {
            // The mask shift and rotate buttons, commit, control list, realign, duplicate, new
            // clone and the curve editors follow isextruding. The attach-dependent toggles and
            // curve types follow attached, so passing all four flags false gives a clean detached
            // state.
            GuiWindow.Ctrl_ShiftMaskUp.IsEnabled = isextruding;
            GuiWindow.Ctrl_ShiftMaskDown.IsEnabled = isextruding;
            GuiWindow.Ctrl_RotateMaskLeft.IsEnabled = isextruding;
            GuiWindow.Ctrl_RotateMaskRight.IsEnabled = isextruding;
            GuiWindow.Ctrl_AttachToPoly.IsEnabled = !attached;
            GuiWindow.Ctrl_DetachFromPoly.IsEnabled = attached;
            // Remove extruder and add-poly-modifier are enabled in every state set here;
            // SwitchInterfaceNoExtruder disables Ctrl_RemExtruder afterwards when there is no
            // extruder.
            GuiWindow.Ctrl_RemExtruder.IsEnabled = true;
            GuiWindow.Ctrl_CommitExtrude.IsEnabled = isextruding;
            GuiWindow.Ctrl_StartExtrude.IsEnabled = attached;
            GuiWindow.Ctrl_ControlList.IsEnabled = isextruding;
            GuiWindow.Ctrl_EnableFreeze.IsEnabled = attached;
            GuiWindow.Ctrl_EnableRelax.IsEnabled = attached;
            GuiWindow.Ctrl_EnableTurboSmooth.IsEnabled = attached;
            GuiWindow.Ctrl_Interpolate.IsEnabled = attached;
            GuiWindow.Ctrl_ManualRealign.IsEnabled = isextruding;
            GuiWindow.Ctrl_AddPolyMod.IsEnabled = true;
            GuiWindow.Ctrl_DuplicateChain.IsEnabled = isextruding;
            GuiWindow.Ctrl_AddNewClone.IsEnabled = isextruding;
            // Driven by the stored SelectedClone, not by the parameters: any clone other than
            // index 0 can be removed. The caller must therefore push the clone id before this
            // runs.
            GuiWindow.Ctrl_RemCurrentClone.IsEnabled = SelectedClone != 0;
            GuiWindow.Ctrl_RemAllClone.IsEnabled = hasclone;
            GuiWindow.Ctrl_EditCurve_Curve.IsEnabled = isextruding;
            // The relax curve editor also needs the relax toggle checked, read from the window at
            // call time; toggling relax later does not re-evaluate this.
            GuiWindow.Ctrl_EditCurve_Relax.IsEnabled = isextruding && GuiWindow.Ctrl_EnableRelax.IsChecked.Value;
            GuiWindow.Ctrl_EditCurve_Rotation.IsEnabled = isextruding;
            GuiWindow.Ctrl_EditCurve_Taper.IsEnabled = isextruding;
            GuiWindow.Ctrl_EditCurve_Twist.IsEnabled = isextruding;
            GuiWindow.Ctrl_CurveTypeA.IsEnabled = attached;
            GuiWindow.Ctrl_CurveTypeB.IsEnabled = attached;
            GuiWindow.Ctrl_CurveTypeC.IsEnabled = attached;
            GuiWindow.Ctrl_CurveTypeD.IsEnabled = attached;

            int count = GuiWindow.Ctrl_ExtruderList.Items.Count;
            // Cycling needs something to move to. With two or more extruders both buttons are on;
            // with exactly one, they are on only when cycle-all is checked and the extruder has
            // clones. For example, count 1 with cycle-all and hasclone gives enabled, count 1
            // without clones gives disabled, and count 0 is always disabled.
            GuiWindow.Ctrl_NextExtruder.IsEnabled = (count > 1) || ((Settings_CycleAllExtruder && hasclone) && (count > 0)/*cycle mode*/);
            GuiWindow.Ctrl_PrevExtruder.IsEnabled = (count > 1) || ((Settings_CycleAllExtruder && hasclone) && (count > 0)/*cycle mode*/);
            GuiWindow.Ctrl_ExtruderList.IsEnabled = count > 0;
            GuiWindow.Ctrl_NextControls.IsEnabled = isextruding;
            GuiWindow.Ctrl_PrevControls.IsEnabled = isextruding;
            // Both save buttons follow attached, so AskSave can only be triggered while an
            // extruder is attached.
            GuiWindow.Ctrl_SaveNew.IsEnabled = attached;
            GuiWindow.Ctrl_SaveOverride.IsEnabled = attached;

            // hide or show shared params
            if (isCloneEdit)
            {
                // Only checkBox1 to checkBox6 are shown or hidden here; checkBox7 to checkBox9
                // keep their visibility in both modes. Hidden, unlike Collapsed, keeps their space
                // in the layout.
                if (!SharedVisible)
                {
                    SharedVisible = true;
                    GuiWindow.checkBox1.Visibility = Visibility.Visible;
                    GuiWindow.checkBox2.Visibility = Visibility.Visible;
                    GuiWindow.checkBox3.Visibility = Visibility.Visible;
                    GuiWindow.checkBox4.Visibility = Visibility.Visible;
                    GuiWindow.checkBox5.Visibility = Visibility.Visible;
                    GuiWindow.checkBox6.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (SharedVisible)
                {
                    SharedVisible = false;
                    GuiWindow.checkBox1.Visibility = Visibility.Hidden;
                    GuiWindow.checkBox2.Visibility = Visibility.Hidden;
                    GuiWindow.checkBox3.Visibility = Visibility.Hidden;
                    GuiWindow.checkBox4.Visibility = Visibility.Hidden;
                    GuiWindow.checkBox5.Visibility = Visibility.Hidden;
                    GuiWindow.checkBox6.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Resets the window to the no-extruder state. It disables everything
        /// SwitchInterfaceAttached disables when detached, plus remove, attach, duplicate, new
        /// clone, clone navigation and the mask buttons. It also disables all eleven spinners and
        /// zeroes every displayed value and toggle.
        /// </summary>
        private static void SwitchInterfaceNoExtruder()
        {
            SwitchInterfaceAttached(false, false, false, false);
            GuiWindow.Ctrl_RemExtruder.IsEnabled = false;
            GuiWindow.Ctrl_AttachToPoly.IsEnabled = false;
            GuiWindow.Ctrl_DuplicateChain.IsEnabled = false;
            GuiWindow.Ctrl_AddNewClone.IsEnabled = false;
            GuiWindow.Ctrl_PrevClone.IsEnabled = false;
            GuiWindow.Ctrl_NextClone.IsEnabled = false;
            GuiWindow.Ctrl_ShiftMaskUp.IsEnabled = false;
            GuiWindow.Ctrl_ShiftMaskDown.IsEnabled = false;
            GuiWindow.Ctrl_RotateMaskLeft.IsEnabled = false;
            GuiWindow.Ctrl_RotateMaskRight.IsEnabled = false;

            GuiWindow.spn_CtrlNumbers.IsEnabled = false;
            GuiWindow.spn_CtrlSize.IsEnabled = false;
            GuiWindow.spn_Segments.IsEnabled = false;
            GuiWindow.spn_Rotation.IsEnabled = false;
            GuiWindow.spn_Curve.IsEnabled = false;
            GuiWindow.spn_Taper.IsEnabled = false;
            GuiWindow.spn_Twist.IsEnabled = false;
            GuiWindow.spn_InVec.IsEnabled = false;
            GuiWindow.spn_OutVec.IsEnabled = false;
            GuiWindow.spn_Offset.IsEnabled = false;
            GuiWindow.spn_Relax.IsEnabled = false;

            // Zeroes the clone index shown in the label. The SetValue_ calls after it each take
            // and release MxsEventLocked, so the zeroed spinners and toggles send no commands or
            // Mxs_ events.
            SetValue_SelectedCloneId(0);
            SetValue_CtrlNumber(0);
            SetValue_CtrlSize(0);
            SetValue_Segments(0);
            SetValue_Relax(0);
            SetValue_Taper(0);
            SetValue_TaperCurve(0);
            SetValue_Twist(0);
            SetValue_Rotation(0);
            SetValue_StartOffset(0);
            SetValue_InVec(0);
            SetValue_OutVec(0);
            SetValue_TBT_Interpolate(false);
            SetValue_TBT_Freeze(false);
            SetValue_TBT_Smooth(false);
            SetValue_TBT_Relax(false);
            // Type 0 matches none of the four toggles, so all of them are unchecked. The lock
            // keeps Ctrl_CurveType_Changed from re-checking the one that was on.
            SetValue_RDO_CurveType(0);
        }

        /// <summary>
        /// Applies the state reported by script to the enabled state of the controls. uninit gives
        /// the detached look without touching the spinners. dirty gives the full no-extruder reset
        /// with zeroed values. Otherwise attached chooses between the extruding-aware layout and
        /// the detached one.
        /// </summary>
        public static void UpdateGui(Boolean uninit, Boolean attached, Boolean dirty, Boolean extruding, Boolean ctrl_selected, Boolean has_sub_ctrl, Boolean hasclone)
        {
            try
            {
                // The lock covers the IsChecked writes to Ctrl_StartExtrude, which would otherwise
                // raise Mxs_StartExtrude_ChangedState back to script. The finally clears it even
                // when a control access throws.
                MxsEventLocked = true;
                if (uninit)
                {
                    SwitchInterfaceAttached(false, false, false, false);
                }
                else
                {
                    if (!dirty)
                    {
                        if (attached)
                        {
                            // Clone-edit mode is taken from CloneCount > 0, so the
                            // shared-parameter checkboxes appear whenever the stored count is
                            // positive, independently of hasclone.
                            SwitchInterfaceAttached(true, extruding, hasclone, CloneCount > 0);
                            GuiWindow.Ctrl_StartExtrude.IsChecked = extruding;
                            GuiWindow.Ctrl_CommitExtrude.IsEnabled = extruding;
                            GuiWindow.Ctrl_PrevClone.IsEnabled = CloneCount > 0;
                            GuiWindow.Ctrl_NextClone.IsEnabled = CloneCount > 0;

                            GuiWindow.spn_CtrlNumbers.IsEnabled = attached;
                            GuiWindow.spn_CtrlSize.IsEnabled = attached;
                            GuiWindow.spn_Segments.IsEnabled = attached;
                            GuiWindow.spn_Rotation.IsEnabled = attached;
                            GuiWindow.spn_Curve.IsEnabled = attached;
                            GuiWindow.spn_Taper.IsEnabled = attached;
                            GuiWindow.spn_Twist.IsEnabled = attached;
                            // The in and out vector spinners depend on has_sub_ctrl rather than
                            // attached, and the relax spinner also needs the relax toggle checked.
                            GuiWindow.spn_InVec.IsEnabled = has_sub_ctrl;
                            GuiWindow.spn_OutVec.IsEnabled = has_sub_ctrl;
                            GuiWindow.spn_Offset.IsEnabled = attached;
                            GuiWindow.spn_Relax.IsEnabled = attached && GuiWindow.Ctrl_EnableRelax.IsChecked.Value;
                        }
                        else
                        {
                            SwitchInterfaceAttached(false, false, false, false);
                            GuiWindow.Ctrl_StartExtrude.IsChecked = false;
                            GuiWindow.Ctrl_CommitExtrude.IsEnabled = false;
                            GuiWindow.Ctrl_PrevClone.IsEnabled = false;
                            GuiWindow.Ctrl_NextClone.IsEnabled = false;

                            GuiWindow.spn_CtrlNumbers.IsEnabled = false;
                            GuiWindow.spn_CtrlSize.IsEnabled = false;
                            GuiWindow.spn_Segments.IsEnabled = false;
                            GuiWindow.spn_Rotation.IsEnabled = false;
                            GuiWindow.spn_Curve.IsEnabled = false;
                            GuiWindow.spn_Taper.IsEnabled = false;
                            GuiWindow.spn_Twist.IsEnabled = false;
                            GuiWindow.spn_InVec.IsEnabled = false;
                            GuiWindow.spn_OutVec.IsEnabled = false;
                            GuiWindow.spn_Offset.IsEnabled = false;
                            GuiWindow.spn_Relax.IsEnabled = false;
                        }
                    }
                    else
                    {
                        SwitchInterfaceNoExtruder();
                        // The SetValue_* calls in SwitchInterfaceNoExtruder release the lock, so it
                        // is taken again before the start toggle is cleared.
                        MxsEventLocked = true;
                        GuiWindow.Ctrl_StartExtrude.IsChecked = false;
                        GuiWindow.Ctrl_CommitExtrude.IsEnabled = false;
                    }
                }
            }
            finally
            {
                MxsEventLocked = false;
            }
        }

        /// <summary>
        /// Shows a bit mask from script in checkBox1 to checkBox9, bit 0 driving checkBox1 up to
        /// bit 8 driving checkBox9; higher bits are ignored. For example, 63 (binary 111111) checks
        /// boxes 1 to 6 and clears 7 to 9, which is also the SharedValue of the Default preset. The
        /// lock keeps the resulting Checked and Unchecked events from being reported back through
        /// SharedParamsChanged. With no window only the flag is toggled.
        /// </summary>
        public static void SetValue_SharedParameters(uint sparams)
        {
            MxsEventLocked = true;
            if (GuiWindow != null)
            {
                GuiWindow.checkBox1.IsChecked = ((sparams & (1U << 0)) == 0 ? false : true); // numCtrl bit 1
                GuiWindow.checkBox2.IsChecked = ((sparams & (1U << 1)) == 0 ? false : true); // ctrlsize bit 2
                GuiWindow.checkBox3.IsChecked = ((sparams & (1U << 2)) == 0 ? false : true); // segments bit 3
                GuiWindow.checkBox4.IsChecked = ((sparams & (1U << 3)) == 0 ? false : true); // rotation bit 4
                GuiWindow.checkBox5.IsChecked = ((sparams & (1U << 4)) == 0 ? false : true); // tapercurve bit 5
                GuiWindow.checkBox6.IsChecked = ((sparams & (1U << 5)) == 0 ? false : true); // taper bit 6
                GuiWindow.checkBox7.IsChecked = ((sparams & (1U << 6)) == 0 ? false : true); // twist bit 7
                GuiWindow.checkBox8.IsChecked = ((sparams & (1U << 7)) == 0 ? false : true); // relax bit 8
                GuiWindow.checkBox9.IsChecked = ((sparams & (1U << 8)) == 0 ? false : true); // curveType bit 9
            }
            MxsEventLocked = false;
        }

        /// <summary>
        /// Inverse of SetValue_SharedParameters: each checked box sets its bit, so boxes 1, 3 and 9
        /// checked give 1 + 4 + 256 = 261. Returns 0 when no window exists, the same value as all
        /// boxes unchecked.
        /// </summary>
        public static uint GetValue_SharedParams()
        {
            uint params3ds = 0;
            if (GuiWindow != null)
            {
                if (GuiWindow.checkBox1.IsChecked.Value) params3ds |= 1U << 0; // numCtrl
                if (GuiWindow.checkBox2.IsChecked.Value) params3ds |= 1U << 1; // ctrlsize
                if (GuiWindow.checkBox3.IsChecked.Value) params3ds |= 1U << 2; // segments
                if (GuiWindow.checkBox4.IsChecked.Value) params3ds |= 1U << 3; // rotation
                if (GuiWindow.checkBox5.IsChecked.Value) params3ds |= 1U << 4; // tapercurve
                if (GuiWindow.checkBox6.IsChecked.Value) params3ds |= 1U << 5; // taper
                if (GuiWindow.checkBox7.IsChecked.Value) params3ds |= 1U << 6; // twist
                if (GuiWindow.checkBox8.IsChecked.Value) params3ds |= 1U << 7; // relax
                if (GuiWindow.checkBox9.IsChecked.Value) params3ds |= 1U << 8; // curveType
            }
            return params3ds;
        }

        /// <summary>
        /// Overwrites the user preset file with every entry in startParams, each written under an
        /// element named after the preset. The casts assume the 13-slot layout described at
        /// serializeElementsCount, so an array with another type in a slot throws
        /// InvalidCastException. The name is encoded into a valid XML element name, and the loader
        /// decodes it.
        /// </summary>
        private static void SaveUserFile()
        {
            // Indented output with four spaces keeps the file readable for hand edits.
            // XmlWriter.Create replaces any existing file at userFullPath.
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "    ";
            using (XmlWriter sw = XmlWriter.Create(MaxSuperExtruder.userFullPath, setting))
            {
                sw.WriteStartElement("SuperExtruder");
                // The loader rebuilds the file whenever this attribute does not equal the running
                // Version, so a preset file from another build is set aside as .old.
                sw.WriteAttributeString("Version", MaxSuperExtruder.Version.ToString());
                foreach (Object[] objarr in startParams)
                {
                    // The preset name becomes the element name, encoded so that spaces and other
                    // characters not allowed in a name do not make the write throw.
                    sw.WriteStartElement(XmlConvert.EncodeLocalName((String)objarr[0]));
                    // Values are written with the current culture's ToString and read back by
                    // Single.Parse and Int32.Parse under the same culture rules.
                    sw.WriteElementString("rotationValue", ((Single)objarr[1]).ToString());
                    sw.WriteElementString("taperCurveValue", ((Single)objarr[2]).ToString());
                    sw.WriteElementString("taperValue", ((Single)objarr[3]).ToString());
                    sw.WriteElementString("twistValue", ((Single)objarr[4]).ToString());
                    sw.WriteElementString("relaxValue", ((Single)objarr[5]).ToString());
                    sw.WriteElementString("splineStartOffset", ((Single)objarr[6]).ToString());
                    sw.WriteElementString("controlSize", ((Single)objarr[7]).ToString());
                    sw.WriteElementString("curveType", ((Int32)objarr[8]).ToString());
                    sw.WriteElementString("numberControls", ((Int32)objarr[9]).ToString());
                    sw.WriteElementString("numberSegments", ((Int32)objarr[10]).ToString());
                    sw.WriteElementString("SharedValue", ((Int32)objarr[11]).ToString());
                    // Boolean.ToString gives 'True' or 'False', which Boolean.Parse reads back in
                    // LoadDefaultExtruderParams.
                    sw.WriteElementString("useRelax", ((Boolean)objarr[12]).ToString());
                    sw.WriteEndElement();
                }
                sw.WriteEndElement();
                sw.Flush();
            }
        }

        /// <summary>
        /// Replaces every preset with the single Default preset and, when save is true, writes the
        /// file. The list is filled before the write, so it holds the default even if SaveUserFile
        /// throws.
        /// </summary>
        private static void CreateDefaultUserFile(bool save)
        {
            startParams.Clear();
            // Slot values in serializeElementsCount order: rotation, taper curve, taper and twist
            // 0; relax 0.12; start offset 33.3333; control size 5. Then curve type 1
            // (Ctrl_CurveTypeA in SetValue_RDO_CurveType's numbering), 3 controls, 8 segments,
            // shared mask 63 (checkBox1 to checkBox6) and use-relax false.
            startParams.Add(new Object[] { "Default", 0.0f, 0.0f, 0.0f, 0.0f, 0.12f, 33.3333f, 5.0f, 1, 3, 8, 63, false });
            if (save) SaveUserFile();
        }

        /// <summary>
        /// Rebuilds startParams from the preset file and refills the preset combo. The root's
        /// Version must equal Version. Each element one level below the root starts a new preset
        /// whose decoded name is slot 0, and known value elements fill slots 1 to 12. A missing
        /// file or version mismatch renames any existing file to .old and writes the Default
        /// preset; a read error keeps only an unsaved Default and shows the message.
        /// </summary>
        private static void LoadDefaultExtruderParams()
        {
            // Cleared up front, so on every path the list ends up holding only what this call read
            // or created.
            startParams.Clear();

            try
            {
                FileInfo fi = new FileInfo(userFullPath);
                bool rebuild = !fi.Exists; // skip trying to add options

                if (!rebuild)
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    // Fragment conformance lets the reader accept content without a single
                    // document root, and ignoring whitespace and comments means the loop only
                    // meets elements, end tags and text.
                    settings.ConformanceLevel = ConformanceLevel.Fragment;
                    settings.IgnoreWhitespace = true;
                    settings.IgnoreComments = true;
                    using (XmlReader aReader = XmlReader.Create(userFullPath, settings))
                    {
                        // Moves onto the first node. From then on each branch either consumes an
                        // element or steps with Read, so the loop keeps advancing until EOF or
                        // until rebuild is set.
                        aReader.Read();
                        Int32 iRead = 0;
                        Object[] newElement = null;
                        // iRead counts the elements read for the current preset, starting at 1 for
                        // the name. newElement stays null until the first preset element is seen,
                        // so a value element before any preset element makes its assignment throw
                        // and ends in the catch block.
                        while (!rebuild && !aReader.EOF)
                        {
                            if (aReader.IsStartElement())
                            {
                                switch (aReader.Name)
                                {
                                    case "SuperExtruder":
                                        Double ver = Double.NaN;
                                        try { ver = Double.Parse(aReader.GetAttribute("Version")); }
                                        catch { ver = Double.NaN; }
                                        // Only an exact match enters the presets. Any other value,
                                        // or an attribute that is absent or not a number (NaN),
                                        // sets rebuild, which ends the loop without reading
                                        // further.
                                        if (ver.Equals(Version))
                                            aReader.Read();
                                        else
                                            rebuild = true;
                                        // continue skips the completion check below, which only
                                        // applies after a value element.
                                        continue;

                                    // Each value case reads the element's text with
                                    // ReadElementString, which also moves past the end tag, and
                                    // counts it. Text that does not parse throws and sends the
                                    // whole load to the catch block.
                                    case "rotationValue":
                                        newElement[1] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "taperCurveValue":
                                        newElement[2] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "taperValue":
                                        newElement[3] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "twistValue":
                                        newElement[4] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "relaxValue":
                                        newElement[5] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "splineStartOffset":
                                        newElement[6] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "controlSize":
                                        newElement[7] = Single.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "curveType":
                                        newElement[8] = Int32.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "numberControls":
                                        newElement[9] = Int32.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "numberSegments":
                                        newElement[10] = Int32.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "SharedValue":
                                        newElement[11] = Int32.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    case "useRelax":
                                        newElement[12] = Boolean.Parse(aReader.ReadElementString());
                                        ++iRead;
                                        break;

                                    default:
                                        // Any other element one level below the root is taken as a
                                        // preset, whatever its name; unknown elements deeper down
                                        // are stepped over without being counted.
                                        if (aReader.Depth == 1) // parent node
                                        {
                                            // A fresh array per preset, so one already added to
                                            // startParams is never written again. Starting a new
                                            // preset before the previous one reached 13 drops the
                                            // unfinished one.
                                            newElement = new Object[serializeElementsCount];
                                            // The element name is the preset name, as encoded by
                                            // SaveUserFile.
                                            newElement[0] = XmlConvert.DecodeName(aReader.Name);
                                            iRead = 1; // here start with 1 as we have the element name at Index 0
                                        }
                                        // Read steps into the preset's first child, or past the
                                        // start tag of an unknown deeper element; continue skips
                                        // the completion check because nothing was counted.
                                        aReader.Read();
                                        continue;
                                }

                                // Complete once the name and twelve values are counted. A preset
                                // with only eleven value elements stays at 12 and is discarded
                                // when the next preset starts or the file ends.
                                if (iRead == serializeElementsCount)
                                {
                                    startParams.Add(newElement);
                                    newElement = null;
                                    iRead = 0;
                                }
                            }
                            else
                            {
                                // End tags and other non-start nodes are stepped over one at a
                                // time.
                                aReader.Read();
                            }
                        }
                    }
                }

                // Rebuild path: the existing file is kept as .old, replacing any earlier .old, and
                // a fresh file holding only the Default preset is written.
                if (rebuild)
                {
                    if (fi.Exists)
                    {
                        string oldFile = userFullPath + ".old";
                        if (File.Exists(oldFile)) File.Delete(oldFile); // delete if old file exists
                        File.Move(userFullPath, oldFile);
                    }
                    MaxSuperExtruder.CreateDefaultUserFile(true);
                }
            }
            catch (Exception ex)
            {
                // Any exception, from XML syntax to a value that fails to parse, leaves just an
                // in-memory Default so the tool stays usable; the file on disk is left as it is.
                MaxSuperExtruder.CreateDefaultUserFile(false);
                System.Windows.MessageBox.Show(ex.Message, MaxSuperExtruder.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                try
                {
                    // Covers a file that was current and readable but yielded no complete preset,
                    // such as a root with no children; the Default is then written to disk as
                    // well.
                    if (startParams.Count == 0)
                    {
                        MaxSuperExtruder.CreateDefaultUserFile(true);
                    }

                    // Clearing the combo box resets its selection, and the handler then records -1
                    // in iSelectedParams; the range check below uses the value kept before this.
                    int selected = MaxSuperExtruder.iSelectedParams;
                    GuiWindow.Ctrl_UserSettings.Items.Clear();
                    // Combo items are rebuilt from the preset names in list order, keeping combo
                    // index and list index aligned.
                    startParams.ForEach(element => GuiWindow.Ctrl_UserSettings.Items.Add(new ComboBoxItem() { Content = (String)element[0] }));

                    // An index outside the new list leaves the combo without a selection and
                    // iSelectedParams at -1, which SelectedParams maps to preset 0.
                    if (selected >= 0 && selected < startParams.Count)
                    {
                        GuiWindow.Ctrl_UserSettings.SelectedIndex = selected;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes the settings file from the current window; with reset true it writes fixed
        /// defaults instead of the control states. The window position is always copied into
        /// guiStartLeft and guiStartTop first, even on reset, but reset writes 10 and 10 to the
        /// file. Errors are shown in a message box and not rethrown, which is why LoadSettings
        /// checks that the file exists after asking for a reset.
        /// </summary>
        private static void SaveSettings(bool reset = false)
        {
            try
            {
                guiStartLeft = GuiWindow.Left;
                guiStartTop = GuiWindow.Top;

                XmlWriterSettings setting = new XmlWriterSettings();
                setting.Indent = true;
                setting.IndentChars = "    ";

                using (XmlWriter sw = XmlWriter.Create(MaxSuperExtruder.settingsFullPath, setting))
                {
                    sw.WriteStartElement("SuperExtruderGui");
                    sw.WriteAttributeString("Version", MaxSuperExtruder.Version.ToString());
                    sw.WriteStartElement("Settings");

                    // Each element holds the control's IsChecked text, 'True' or 'False', or on
                    // reset the default given beside it. LoadSettings matches elements by name, so
                    // their order in the file does not matter.
                    sw.WriteElementString("SegmentsShiftUp", !reset? GuiWindow.Ctrl_ChkSegmentShiftUp.IsChecked.ToString(): Boolean.TrueString);
                    sw.WriteElementString("HideSpline", !reset ? GuiWindow.Ctrl_EnableHideSpline.IsChecked.ToString() : Boolean.FalseString);
                    sw.WriteElementString("Verbose", !reset ? GuiWindow.Ctrl_ChkVerbose.IsChecked.ToString() : Boolean.FalseString);
                    sw.WriteElementString("AllowMultipleParent", !reset ? GuiWindow.Ctrl_ChkAllowMultipleParent.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("Interpolating", !reset ? GuiWindow.Ctrl_ChkInterpolating.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("AutoAttach", !reset ? GuiWindow.Ctrl_ChkAutoAttach.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("SelectLastExtruder", !reset ? GuiWindow.Ctrl_ChkSelectLastExtruder.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("LinkedSegments", !reset ? GuiWindow.Ctrl_ChkLinkSegsToCtrls.IsChecked.ToString() : Boolean.FalseString);
                    sw.WriteElementString("AutoRealign", !reset ? GuiWindow.Ctrl_ChkAutoRealign.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("ApplyUVonCommit", !reset ? GuiWindow.Ctrl_ChkCommitUVMap.IsChecked.ToString() : Boolean.FalseString);
                    sw.WriteElementString("ToolTips", !reset ? GuiWindow.Ctrl_ChkToolTips.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("FlashSelected", !reset ? GuiWindow.Ctrl_ChkFlashSelected.IsChecked.ToString() : Boolean.TrueString);
                    sw.WriteElementString("CycleAllExtruder", !reset ? GuiWindow.Ctrl_ChkCycleAllExtruder.IsChecked.ToString() : Boolean.TrueString);
                    // UserSettings stores the preset index; on reset it returns to preset 0.
                    sw.WriteElementString("UserSettings", !reset? iSelectedParams.ToString() : "0");
                    // askToOverride has no control, so it is written from the field; on reset it
                    // is True, which makes overriding preset 0 ask for confirmation.
                    sw.WriteElementString("AskToOverride", !reset ? askToOverride.ToString() : Boolean.TrueString);

                    // Positions are written with the current culture's number format and read back
                    // with Double.Parse.
                    sw.WriteElementString("LeftPosition", !reset ? guiStartLeft.ToString() : 10.0.ToString());
                    sw.WriteElementString("TopPosition", !reset ? guiStartTop.ToString() : 10.0.ToString());
                    // Language is stored as plain text and later compared exactly with the
                    // Language attribute of the language file's sections.
                    sw.WriteElementString("Language", !reset ? Language : "English");

                    sw.WriteElementString("MainOpen", !reset ? GuiWindow.Ctrl_ExpanderMain.IsExpanded.ToString() : Boolean.TrueString);
                    // ExtruderSettingsOpen is taken from the expander itself, but on load it goes
                    // into expanderSpinOpen and reaches the expander only in gui_Loaded.
                    sw.WriteElementString("ExtruderSettingsOpen", !reset ? GuiWindow.Ctrl_ExpanderExtrSettings.IsExpanded.ToString() : Boolean.TrueString);
                    sw.WriteElementString("ScriptSettingsOpen", !reset ? GuiWindow.Ctrl_ExpanderSettings.IsExpanded.ToString() : Boolean.FalseString);
                    sw.WriteElementString("AboutOpen", !reset ? GuiWindow.Ctrl_ExpanderAbout.IsExpanded.ToString() : Boolean.FalseString);
                    sw.WriteElementString("AdvancedOpen", !reset ? GuiWindow.Ctrl_ExpanderAdvanced.IsExpanded.ToString() : Boolean.FalseString);

                    sw.WriteEndElement();
                    sw.WriteEndElement();
                }
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, MaxSuperExtruder.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Reads the settings file into the window's checkboxes and expanders and into the static
        /// fields for preset index, override prompt, position and language. The loop runs at most
        /// twice. A missing file or version mismatch renames the old file to .old, writes defaults
        /// through SaveSettings(true) and reads again; a second mismatch returns without applying
        /// anything more. Whatever happens, the finally pushes iSelectedParams into the preset
        /// combo.
        /// </summary>
        private static void LoadSettings()
        {
            try
            {
                // tries counts rebuild attempts; the second time a rebuild is needed the method
                // gives up instead of looping again.
                int tries = 0;
                FileInfo fi = new FileInfo(MaxSuperExtruder.settingsFullPath);
                bool rebuild = !fi.Exists;

                while (true)
                {
                    if (rebuild)
                    {
                        if (tries++ > 0)
                            return; // we can't load the file
                        if (fi.Exists)
                        {
                            string oldFile = settingsFullPath + ".old";
                            if (File.Exists(oldFile)) File.Delete(oldFile); // delete if old file exists
                            File.Move(settingsFullPath, oldFile);
                        }
                        // SaveSettings reports its own errors and returns normally, so the
                        // existence check below is what detects a failed write. The exception it
                        // throws ends in the catch and its message box.
                        SaveSettings(true);
                        fi = new FileInfo(MaxSuperExtruder.settingsFullPath);
                        if (!fi.Exists)
                            throw new Exception(String.Format("File not found :\"{0}\"", settingsFullPath));
                        rebuild = false;
                    }

                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.ConformanceLevel = ConformanceLevel.Fragment;
                    settings.IgnoreWhitespace = true;
                    settings.IgnoreComments = true;
                    using (XmlReader aReader = XmlReader.Create(settingsFullPath, settings))
                    {
                        // Steps onto the root element; its case checks the version and then moves
                        // into the children.
                        aReader.Read();
                        while (!rebuild && !aReader.EOF)
                        {
                            if (aReader.IsStartElement())
                            {
                                switch (aReader.Name) // main node
                                {
                                    // With a matching version, Read moves to the first child. On
                                    // mismatch, rebuild ends the inner loop and the outer loop
                                    // rewrites the file.
                                    case "SuperExtruderGui": // check version
                                        Double ver = Double.NaN;
                                        try { ver = Double.Parse(aReader.GetAttribute("Version")); }
                                        catch { ver = Double.NaN; }
                                        if (ver.Equals(Version))
                                            aReader.Read();
                                        else
                                            rebuild = true;
                                        break;

                                    // Each case below sets one control or field from the parsed
                                    // element text and moves past the element. Settings applied
                                    // before an element that fails to parse stay applied, because
                                    // the exception jumps straight to the catch.
                                    case "SegmentsShiftUp":
                                        GuiWindow.Ctrl_ChkSegmentShiftUp.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "HideSpline":
                                        GuiWindow.Ctrl_EnableHideSpline.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "Verbose":
                                        GuiWindow.Ctrl_ChkVerbose.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "AllowMultipleParent":
                                        GuiWindow.Ctrl_ChkAllowMultipleParent.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "Interpolating":
                                        GuiWindow.Ctrl_ChkInterpolating.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "AutoAttach":
                                        GuiWindow.Ctrl_ChkAutoAttach.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "SelectLastExtruder":
                                        GuiWindow.Ctrl_ChkSelectLastExtruder.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "LinkedSegments":
                                        GuiWindow.Ctrl_ChkLinkSegsToCtrls.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "AutoRealign":
                                        GuiWindow.Ctrl_ChkAutoRealign.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "ApplyUVonCommit":
                                        GuiWindow.Ctrl_ChkCommitUVMap.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "ToolTips":
                                        GuiWindow.Ctrl_ChkToolTips.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "FlashSelected":
                                        GuiWindow.Ctrl_ChkFlashSelected.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "CycleAllExtruder":
                                        GuiWindow.Ctrl_ChkCycleAllExtruder.IsChecked = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    // Stored without a range check; the preset combo receives it
                                    // in the finally block, and LoadDefaultExtruderParams
                                    // range-checks it.
                                    case "UserSettings":
                                        iSelectedParams = Int32.Parse(aReader.ReadElementString());
                                        break;

                                    case "AskToOverride":
                                        askToOverride = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    // Read into guiStartLeft and guiStartTop only. This window is
                                    // already placed, so the position applies to the next window
                                    // StartGui creates.
                                    case "LeftPosition":
                                        guiStartLeft = Double.Parse(aReader.ReadElementString());
                                        break;

                                    case "TopPosition":
                                        guiStartTop = Double.Parse(aReader.ReadElementString());
                                        break;

                                    // The name is not checked against the language file; if no
                                    // section carries it, LoadLanguage leaves the current texts
                                    // unchanged.
                                    case "Language":
                                        Language = aReader.ReadElementString();
                                        break;

                                    case "MainOpen":
                                        GuiWindow.Ctrl_ExpanderMain.IsExpanded = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    // Kept for gui_Loaded instead of being set on
                                    // Ctrl_ExpanderExtrSettings now.
                                    case "ExtruderSettingsOpen":
                                        expanderSpinOpen = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "ScriptSettingsOpen":
                                        GuiWindow.Ctrl_ExpanderSettings.IsExpanded = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "AboutOpen":
                                        GuiWindow.Ctrl_ExpanderAbout.IsExpanded = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    case "AdvancedOpen":
                                        GuiWindow.Ctrl_ExpanderAdvanced.IsExpanded = Boolean.Parse(aReader.ReadElementString());
                                        break;

                                    // Unknown elements, including the Settings wrapper, are
                                    // stepped into with Read, so the values inside Settings are
                                    // reached as if they sat directly under the root.
                                    default:
                                        aReader.Read();
                                        break;
                                }
                            }
                            else
                            {
                                aReader.Read();
                            }
                        }
                    }
                    // A completed pass without a version mismatch ends the method; only rebuild
                    // loops back.
                    if (!rebuild)
                        return;
                }
            }
            catch (Exception ex)
            {
                // Errors are only reported; fields and controls keep whatever values were applied
                // before the failure.
                System.Windows.MessageBox.Show(ex.Message, MaxSuperExtruder.Title, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                // Runs even after an error. During DoInitAlways the combo has not yet been filled
                // by LoadDefaultExtruderParams for this window, and that method reapplies the
                // index later when it is in range.
                GuiWindow.Ctrl_UserSettings.SelectedIndex = iSelectedParams;
            }
        }

        /// <summary>
        /// Writes the English language file: a root stamped with Version holding one Interface
        /// section and one Tooltip section, each tagged Language English. Other languages can sit
        /// beside them as extra Interface and Tooltip sections with other Language values.
        /// LoadLanguage lists every Language attribute it meets and applies only the sections
        /// matching Language.
        /// </summary>
        private static void CreateDefaultLanguageFile()
        {
            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "    ";
            using (XmlWriter sw = XmlWriter.Create(langFullPath, setting))
            {
                // Root name and Version attribute match what LoadLanguage checks, so a file
                // written here is accepted on the next pass of its loop.
                sw.WriteStartElement("SuperExtruderGui");
                sw.WriteAttributeString("Version", Version.ToString());

                // Interface
                sw.WriteStartElement("Interface");
                sw.WriteAttributeString("Language", "English");
                // interface01 becomes the clone label prefix (CloneText); interface02 to
                // interface38 map to labels, checkbox captions and expander headers in
                // LoadLanguage.
                sw.WriteElementString("interface01", "Clone");
                sw.WriteElementString("interface02", "Ctrls Number");
                sw.WriteElementString("interface03", "Ctrls Size");
                sw.WriteElementString("interface04", "Segments");
                sw.WriteElementString("interface05", "Relax");
                sw.WriteElementString("interface06", "Taper");
                sw.WriteElementString("interface07", "Curve");
                sw.WriteElementString("interface08", "Twist");
                sw.WriteElementString("interface09", "Rotation");
                sw.WriteElementString("interface10", "Offset");
                sw.WriteElementString("interface11", "In");
                sw.WriteElementString("interface12", "Out");
                sw.WriteElementString("interface13", "Parameters");
                sw.WriteElementString("interface14", "Curve Type");
                sw.WriteElementString("interface15", "Miscellaneous");
                sw.WriteElementString("interface16", "Clone Parameters");
                sw.WriteElementString("interface17", "Language");
                sw.WriteElementString("interface18", "Segments Shift Up");
                sw.WriteElementString("interface19", "Verbose");
                sw.WriteElementString("interface20", "Allow Multiple Parent");
                sw.WriteElementString("interface21", "Auto Interpolating");
                sw.WriteElementString("interface22", "Auto Attach");
                sw.WriteElementString("interface23", "Select Last Extruder");
                sw.WriteElementString("interface24", "Link Segments To Ctrls");
                sw.WriteElementString("interface25", "Auto Realign");
                sw.WriteElementString("interface26", "UV Map on Commit");
                sw.WriteElementString("interface27", "Show ToolTip");
                sw.WriteElementString("interface28", "Shift/Rotate Mask");
                sw.WriteElementString("interface29", "Extruder");
                sw.WriteElementString("interface30", "Control");
                sw.WriteElementString("interface31", "Duplicate");
                sw.WriteElementString("interface32", "Flash Selected");
                sw.WriteElementString("interface33", "Cycle All Extruder");
                sw.WriteElementString("interface34", "Main");
                sw.WriteElementString("interface35", "Extruder Settings");
                sw.WriteElementString("interface36", "Script Settings");
                sw.WriteElementString("interface37", "About");
                sw.WriteElementString("interface38", "Advanced");
                sw.WriteEndElement();

                // Tooltips
                sw.WriteStartElement("Tooltip");
                // Tooltip keys skip 17, 18 and 39, matching the cases LoadLanguage handles. The \n
                // in some texts is a real newline character, so those tooltips span two lines.
                sw.WriteAttributeString("Language", "English");
                sw.WriteElementString("tip01", "Add a new extruder");
                sw.WriteElementString("tip02", "Remove the current extruder");
                sw.WriteElementString("tip03", "Attach the current extruder to a polynode");
                sw.WriteElementString("tip04", "Dettach the current extruder from his attached node");
                sw.WriteElementString("tip05", "Start/Stop the extrusion");
                sw.WriteElementString("tip06", "Collapse the stack and stop the extrusion");
                sw.WriteElementString("tip07", "Use Freeze");
                sw.WriteElementString("tip08", "Use TurboSmooth");
                sw.WriteElementString("tip09", "Use Relax");
                sw.WriteElementString("tip10", "Smooth");
                sw.WriteElementString("tip11", "Corner");
                sw.WriteElementString("tip12", "Bezier");
                sw.WriteElementString("tip13", "BezierCorner");
                sw.WriteElementString("tip14", "Realign the spline controls in a straight line\nuntil the currently selected controls");
                sw.WriteElementString("tip15", "Enter face selection mode\nUse this before you start a new extrusion");
                sw.WriteElementString("tip16", "Manual realign use this when you do not use the automatic mode");
                sw.WriteElementString("tip19", "» CleanModStack");
                sw.WriteElementString("tip20", "» ReloadFromScene");
                sw.WriteElementString("tip21", "» Restart");
                sw.WriteElementString("tip22", "Clone the current extruder on the currently selected faces.\nUse the face selection button for this purpose");
                sw.WriteElementString("tip23", "Remove the current clone from this extruder");
                sw.WriteElementString("tip24", "Remove all clone from this extruder");
                sw.WriteElementString("tip25", "Open the curve editor for the tapercurve track");
                sw.WriteElementString("tip26", "Open the curve editor for the relax track");
                sw.WriteElementString("tip27", "Open the curve editor for the rotation track");
                sw.WriteElementString("tip28", "Open the curve editor for the taper track");
                sw.WriteElementString("tip29", "Open the curve editor for the twist track");
                sw.WriteElementString("tip30", "Previous Extruder");
                sw.WriteElementString("tip31", "Next Extruder");
                sw.WriteElementString("tip32", "Previous Control");
                sw.WriteElementString("tip33", "Next Control");
                sw.WriteElementString("tip34", "Override the current settings");
                sw.WriteElementString("tip35", "Save as new setting");
                sw.WriteElementString("tip36", "Delete current settings");
                sw.WriteElementString("tip37", "Previous Clone");
                sw.WriteElementString("tip38", "Next Clone");
                sw.WriteElementString("tip40", "Duplicate the current extruder and his children as new clone");
                sw.WriteElementString("tip41", "Shift inner selection mask down");
                sw.WriteElementString("tip42", "Shift inner selection mask up");
                sw.WriteElementString("tip43", "Hide all spline controls");
                sw.WriteElementString("tip44", "Delete last duplicate");
                sw.WriteElementString("tip45", "Rotate inner selection mask left");
                sw.WriteElementString("tip46", "Rotate inner selection mask right");
                sw.WriteElementString("tip47", "Select an extruder by clicking on it in the viewport");
                sw.WriteElementString("tip48", "Execute the selected 'Beta' function, use with care,\nas some can be unstable.");
                sw.WriteEndElement();

                sw.WriteEndElement();
                sw.Flush();
            }
        }

        /// <summary>
        /// Applies the texts of the section matching Language to labels, captions, headers and
        /// CloneText, and sets or clears tooltips according to the tooltip parameter. Every
        /// Language attribute met on the way, matching or not, is added once to the language combo.
        /// A missing or stale file is replaced by the English default through the same two-pass
        /// loop as LoadSettings, and errors are reported in a message box.
        /// </summary>
        private static void LoadLanguage(bool tooltip)
        {
            try
            {
                int tries = 0;
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.IgnoreWhitespace = true;
                settings.IgnoreComments = true;

                FileInfo fi = new FileInfo(langFullPath);
                bool rebuild = !fi.Exists;

                while (true)
                {
                    if (rebuild)
                    {
                        if (tries++ > 0)
                            return; // we can't load the file
                        if (fi.Exists)
                        {
                            string oldFile = langFullPath + ".old";
                            if (File.Exists(oldFile)) File.Delete(oldFile); // delete if old file exists
                            File.Move(langFullPath, oldFile);
                        }
                        // No existence check follows the write here, unlike LoadSettings; a failed
                        // write throws from CreateDefaultLanguageFile into the catch.
                        CreateDefaultLanguageFile();
                        rebuild = false;
                    }

                    using (XmlReader aReader = XmlReader.Create(langFullPath, settings))
                    {
                        aReader.Read();
                        while (!rebuild && !aReader.EOF)
                        {
                            if (aReader.IsStartElement())
                            {
                                switch (aReader.Name) // main node
                                {
                                    // continue after the version check, so the root itself is
                                    // never treated as a text key.
                                    case "SuperExtruderGui": // check version
                                        Double ver = Double.NaN;
                                        try { ver = Double.Parse(aReader.GetAttribute("Version")); }
                                        catch { ver = Double.NaN; }
                                        if (ver.Equals(Version))
                                            aReader.Read();
                                        else
                                            rebuild = true;
                                        continue;

                                    // A section for another language is passed over as a whole
                                    // with Skip, after its name has been added to the combo. A
                                    // section with no Language attribute is skipped without being
                                    // listed.
                                    case "Interface":
                                        string lang = aReader.GetAttribute("Language");
                                        if (lang != null && lang.Length > 0)
                                            if (!GuiWindow.Ctrl_LanguageList.Items.Contains(lang)) GuiWindow.Ctrl_LanguageList.Items.Add(lang);
                                        if (lang == null || !lang.Equals(Language)) aReader.Skip(); // skip a node
                                        else aReader.Read();    // read next element
                                        continue;

                                    // Tooltip sections follow the same rule, so a language that
                                    // has only one kind of section still appears in the combo.
                                    case "Tooltip":
                                        lang = aReader.GetAttribute("Language");
                                        if (lang != null && lang.Length > 0)
                                            if (!GuiWindow.Ctrl_LanguageList.Items.Contains(lang)) GuiWindow.Ctrl_LanguageList.Items.Add(lang);
                                        if (lang == null || !lang.Equals(Language)) aReader.Skip(); // skip a node
                                        else aReader.Read();    // read next element
                                        continue;

                                    // CloneText is only stored; the clone label picks it up at the
                                    // next SetValue_SelectedCloneId.
                                    case "interface01":
                                        CloneText = aReader.ReadElementString();
                                        break;

                                    // Each text case replaces one control's text and moves past
                                    // the element. Keys absent from the chosen section leave that
                                    // control's current text in place, which may be the previous
                                    // language's.
                                    case "interface02":
                                        GuiWindow.label2.Content = aReader.ReadElementString();
                                        break;

                                    case "interface03":
                                        GuiWindow.label3.Content = aReader.ReadElementString();
                                        break;

                                    case "interface04":
                                        GuiWindow.label4.Content = aReader.ReadElementString();
                                        break;

                                    case "interface05":
                                        GuiWindow.label5.Content = aReader.ReadElementString();
                                        break;

                                    case "interface06":
                                        GuiWindow.label6.Content = aReader.ReadElementString();
                                        break;

                                    case "interface07":
                                        GuiWindow.label7.Content = aReader.ReadElementString();
                                        break;

                                    case "interface08":
                                        GuiWindow.label8.Content = aReader.ReadElementString();
                                        break;

                                    case "interface09":
                                        GuiWindow.label9.Content = aReader.ReadElementString();
                                        break;

                                    case "interface10":
                                        GuiWindow.label10.Content = aReader.ReadElementString();
                                        break;

                                    case "interface11":
                                        GuiWindow.label11.Content = aReader.ReadElementString();
                                        break;

                                    case "interface12":
                                        GuiWindow.label12.Content = aReader.ReadElementString();
                                        break;

                                    case "interface13":
                                        GuiWindow.label13.Content = aReader.ReadElementString();
                                        break;

                                    case "interface14":
                                        GuiWindow.label14.Content = aReader.ReadElementString();
                                        break;

                                    case "interface15":
                                        GuiWindow.label15.Content = aReader.ReadElementString();
                                        break;

                                    case "interface16":
                                        GuiWindow.label16.Content = aReader.ReadElementString();
                                        break;

                                    // interface17 goes to label21, and interface28 to interface31
                                    // go to label17 to label20, so key numbers and label numbers
                                    // do not line up from here on.
                                    case "interface17":
                                        GuiWindow.label21.Content = aReader.ReadElementString();
                                        break;

                                    case "interface18":
                                        GuiWindow.Ctrl_ChkSegmentShiftUp.Content = aReader.ReadElementString();
                                        break;

                                    case "interface19":
                                        GuiWindow.Ctrl_ChkVerbose.Content = aReader.ReadElementString();
                                        break;

                                    case "interface20":
                                        GuiWindow.Ctrl_ChkAllowMultipleParent.Content = aReader.ReadElementString();
                                        break;

                                    case "interface21":
                                        GuiWindow.Ctrl_ChkInterpolating.Content = aReader.ReadElementString();
                                        break;

                                    case "interface22":
                                        GuiWindow.Ctrl_ChkAutoAttach.Content = aReader.ReadElementString();
                                        break;

                                    case "interface23":
                                        GuiWindow.Ctrl_ChkSelectLastExtruder.Content = aReader.ReadElementString();
                                        break;

                                    case "interface24":
                                        GuiWindow.Ctrl_ChkLinkSegsToCtrls.Content = aReader.ReadElementString();
                                        break;

                                    case "interface25":
                                        GuiWindow.Ctrl_ChkAutoRealign.Content = aReader.ReadElementString();
                                        break;

                                    case "interface26":
                                        GuiWindow.Ctrl_ChkCommitUVMap.Content = aReader.ReadElementString();
                                        break;

                                    case "interface27":
                                        GuiWindow.Ctrl_ChkToolTips.Content = aReader.ReadElementString();
                                        break;

                                    case "interface28":
                                        GuiWindow.label17.Content = aReader.ReadElementString();
                                        break;

                                    case "interface29":
                                        GuiWindow.label18.Content = aReader.ReadElementString();
                                        break;

                                    case "interface30":
                                        GuiWindow.label19.Content = aReader.ReadElementString();
                                        break;

                                    case "interface31":
                                        GuiWindow.label20.Content = aReader.ReadElementString();
                                        break;

                                    case "interface32":
                                        GuiWindow.Ctrl_ChkFlashSelected.Content = aReader.ReadElementString();
                                        break;

                                    case "interface33":
                                        GuiWindow.Ctrl_ChkCycleAllExtruder.Content = aReader.ReadElementString();
                                        break;

                                    // interface34 to interface38 set the headers of the five
                                    // expanders whose open state SaveSettings also records.
                                    case "interface34":
                                        GuiWindow.Ctrl_ExpanderMain.Header = aReader.ReadElementString();
                                        break;

                                    case "interface35":
                                        GuiWindow.Ctrl_ExpanderExtrSettings.Header = aReader.ReadElementString();
                                        break;

                                    case "interface36":
                                        GuiWindow.Ctrl_ExpanderSettings.Header = aReader.ReadElementString();
                                        break;

                                    case "interface37":
                                        GuiWindow.Ctrl_ExpanderAbout.Header = aReader.ReadElementString();
                                        break;

                                    case "interface38":
                                        GuiWindow.Ctrl_ExpanderAdvanced.Header = aReader.ReadElementString();
                                        break;

                                    // A tooltip is set only when the tooltip option is on and the
                                    // text is not empty; otherwise null removes it. An empty tip01
                                    // or switched-off tooltips both leave Ctrl_AddExtruder without
                                    // a tooltip, and the same rule repeats for every tip key
                                    // below.
                                    case "tip01":
                                        string tip = aReader.ReadElementString();// Set tooltip from language file
                                        GuiWindow.Ctrl_AddExtruder.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip02":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_RemExtruder.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip03":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_AttachToPoly.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip04":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_DetachFromPoly.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip05":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_StartExtrude.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip06":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CommitExtrude.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip07":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EnableFreeze.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip08":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EnableTurboSmooth.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip09":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EnableRelax.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    // tip10 to tip13 belong to Ctrl_CurveTypeA to Ctrl_CurveTypeD,
                                    // the toggles that carry curve types 1 to 4.
                                    case "tip10":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CurveTypeA.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip11":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CurveTypeB.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip12":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CurveTypeC.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip13":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CurveTypeD.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip14":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_Interpolate.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    // The default text written for tip15 describes face selection
                                    // and is attached to Ctrl_AddPolyMod; tip47 goes to
                                    // Ctrl_SelectFromFace.
                                    case "tip15":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_AddPolyMod.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip16":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_ManualRealign.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    // tip19 to tip21 belong to custom buttons 2, 3 and 4.
                                    case "tip19":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CustomButton2.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip20":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CustomButton3.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip21":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_CustomButton4.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip22":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_AddNewClone.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip23":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_RemCurrentClone.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip24":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_RemAllClone.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip25":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EditCurve_Curve.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip26":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EditCurve_Relax.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip27":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EditCurve_Rotation.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip28":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EditCurve_Taper.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip29":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EditCurve_Twist.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip30":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_PrevExtruder.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip31":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_NextExtruder.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip32":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_PrevControls.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip33":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_NextControls.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip34":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_SaveOverride.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip35":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_SaveNew.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip36":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_SaveDelete.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip37":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_PrevClone.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip38":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_NextClone.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    // tip40 goes to Ctrl_DuplicateChain, whose clicks are reported
                                    // as Mxs_CustomButton6_Click.
                                    case "tip40":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_DuplicateChain.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip41":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_ShiftMaskDown.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip42":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_ShiftMaskUp.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip43":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_EnableHideSpline.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip44":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_DeleteDuplicate.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip45":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_RotateMaskLeft.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip46":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_RotateMaskRight.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip47":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_SelectFromFace.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    case "tip48":
                                        tip = aReader.ReadElementString(); // Set tooltip from language file
                                        GuiWindow.Ctrl_ExecuteBetaFunction.ToolTip = tooltip ? (tip.Length > 0 ? tip : null) : null;  // Disable ToolTips
                                        break;

                                    // Unknown elements are stepped into or over with Read and
                                    // otherwise ignored.
                                    default:
                                        aReader.Read();
                                        continue;
                                }
                            }
                            else
                            {
                                aReader.Read();
                            }
                        }
                    }
                    if (!rebuild)
                        return;
                }
            }
            catch (Exception ex)
            {
                // Unlike LoadSettings there is no finally block; after an error, the controls keep
                // the texts set before the failing element.
                System.Windows.MessageBox.Show(ex.Message, MaxSuperExtruder.Title, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Only changes IsEnabled of the delete-duplicate button; as in the other setters, the lock
        /// is raised and then set back to false.
        /// </summary>
        public static void SetValue_EnableDeleteDuplicate(bool enable)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_DeleteDuplicate.IsEnabled = enable;
            MxsEventLocked = false;
        }

        /// <summary>
        /// Stores the clone count used by UpdateGui and the clone navigation; negative values are
        /// ignored and leave the previous count. The buttons are not refreshed here, so a following
        /// UpdateGui call is what makes them reflect the new count.
        /// </summary>
        public static void SetValue_CloneCount(int value)
        {
            if (value >= 0)
                CloneCount = value;
        }

        /// <summary>
        /// Stores the clone index and shows it in the label, so 2 with the English text gives
        /// 'Clone - 2'. No range check against CloneCount is made, and MxsEventLocked is not
        /// touched.
        /// </summary>
        public static void SetValue_SelectedCloneId(int value)
        {
            SelectedClone = value;
            GuiWindow.Ctrl_LB_Clone.Content = String.Format("{0} - {1}", CloneText, value);
        }

        /// <summary>
        /// Pattern shared by the value setters below: raise the lock, write the spinner, clear the
        /// lock. The spinner's ValueChanged then reaches IntSpinner_ValueChanged or
        /// FloatSpinner_ValueChanged while locked, and no MAXScript command is sent. The lock is
        /// cleared, not restored, so a setter called inside another locked section ends that lock
        /// early.
        /// </summary>
        public static void SetValue_CtrlNumber(int value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_CtrlNumbers.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        /// <summary>
        /// Convert.ToDecimal on a float keeps at most seven significant digits, so 33.3333f arrives
        /// as 33.3333.
        /// </summary>
        public static void SetValue_CtrlSize(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_CtrlSize.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        public static void SetValue_Segments(int value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Segments.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        /// <summary>
        /// Writes spn_Relax even while it is disabled, as SwitchInterfaceNoExtruder does when
        /// zeroing.
        /// </summary>
        public static void SetValue_Relax(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Relax.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        public static void SetValue_Taper(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Taper.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        /// <summary>
        /// The taper-curve value is shown in spn_Curve, the spinner in grid row 6.
        /// </summary>
        public static void SetValue_TaperCurve(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Curve.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        public static void SetValue_Twist(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Twist.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        public static void SetValue_Rotation(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Rotation.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        /// <summary>
        /// Start offset goes to spn_Offset, the spinner in grid row 9.
        /// </summary>
        public static void SetValue_StartOffset(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_Offset.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        /// <summary>
        /// The in and out vectors go to spn_InVec and spn_OutVec, which UpdateGui enables only when
        /// has_sub_ctrl is true.
        /// </summary>
        public static void SetValue_InVec(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_InVec.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        public static void SetValue_OutVec(float value)
        {
            MxsEventLocked = true;
            GuiWindow.spn_OutVec.Value = Convert.ToDecimal(value);
            MxsEventLocked = false;
        }

        /// <summary>
        /// The toggle setters write IsChecked under the lock, so the Checked or Unchecked event
        /// still reaches its Ctrl_ handler but no Mxs_ event is raised.
        /// </summary>
        public static void SetValue_TBT_Interpolate(bool checkState)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_Interpolate.IsChecked = checkState;
            MxsEventLocked = false;
        }

        public static void SetValue_TBT_Freeze(bool checkState)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_EnableFreeze.IsChecked = checkState;
            MxsEventLocked = false;
        }

        public static void SetValue_TBT_Smooth(bool checkState)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_EnableTurboSmooth.IsChecked = checkState;
            MxsEventLocked = false;
        }

        public static void SetValue_TBT_Relax(bool checkState)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_EnableRelax.IsChecked = checkState;
            MxsEventLocked = false;
        }

        /// <summary>
        /// Checks the toggle matching 1 to 4 and clears the rest; any other value, such as 0,
        /// clears all four. Because the lock is up, Ctrl_CurveType_Changed neither re-checks an
        /// unchecked toggle nor reports the change.
        /// </summary>
        public static void SetValue_RDO_CurveType(int type)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_CurveTypeA.IsChecked = type == 1;
            GuiWindow.Ctrl_CurveTypeB.IsChecked = type == 2;
            GuiWindow.Ctrl_CurveTypeC.IsChecked = type == 3;
            GuiWindow.Ctrl_CurveTypeD.IsChecked = type == 4;
            MxsEventLocked = false;
        }

        /// <summary>
        /// Selects by position under the lock, so Mxs_ExtruderList_SelectionChanged is not raised;
        /// an out-of-range index clears the selection.
        /// </summary>
        public static void SetValue_SelectedExtruderId(int id)
        {
            MxsEventLocked = true;
            Extruder_SetSelectedIndex(id);
            MxsEventLocked = false;
        }

        /// <summary>
        /// Selects the control whose combo text equals Name under the lock; it returns false and
        /// clears the selection when no item matches.
        /// </summary>
        public static bool SetValue_SelectedCtrlName(string Name)
        {
            MxsEventLocked = true;
            bool retVal = Controls_SetSelectedName(Name);
            MxsEventLocked = false;
            return retVal;
        }

        /// <summary>
        /// Locked counterpart of Controls_SetSelectedIndex for the control combo.
        /// </summary>
        public static void SetValue_SelectedCtrlId(int id)
        {
            MxsEventLocked = true;
            Controls_SetSelectedIndex(id);
            MxsEventLocked = false;
        }

        /// <summary>
        /// The Settings_ setters let script change option checkboxes without the change being
        /// reported back through their Mxs_ ChangedState events.
        /// </summary>
        public static void SetValue_Settings_SegmentsShiftUp(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkSegmentShiftUp.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_Verbose(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkVerbose.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_AllowMultipleParent(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkAllowMultipleParent.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_AutoInterpolate(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkInterpolating.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_SelectLastExtruder(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkSelectLastExtruder.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_LinkSegmentsToCtrl(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkLinkSegsToCtrls.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_AutoRealign(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkAutoRealign.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_UseAutoAttach(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkAutoAttach.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_ApplyUV(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkCommitUVMap.IsChecked = state;
            MxsEventLocked = false;
        }

        /// <summary>
        /// HideSpline is a toggle button rather than a checkbox, but it is saved in the settings
        /// file like the checkbox options.
        /// </summary>
        public static void SetValue_Settings_HideSpline(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_EnableHideSpline.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_FlashExtruder(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkFlashSelected.IsChecked = state;
            MxsEventLocked = false;
        }

        public static void SetValue_Settings_CycleAllExtruder(bool state)
        {
            MxsEventLocked = true;
            GuiWindow.Ctrl_ChkCycleAllExtruder.IsChecked = state;
            MxsEventLocked = false;
        }

        /// <summary>
        /// The Settings_ getters read the live check state; they need an open window, since
        /// GuiWindow is dereferenced directly.
        /// </summary>
        public static bool Settings_HideSpline{get{return GuiWindow.Ctrl_EnableHideSpline.IsChecked.Value;}}

        public static bool Settings_AllowMultipleParent { get { return GuiWindow.Ctrl_ChkAllowMultipleParent.IsChecked.Value; } }

        public static bool Settings_Verbose { get { return GuiWindow.Ctrl_ChkVerbose.IsChecked.Value; } }

        public static bool Settings_UseSegmentsShiftUp { get { return GuiWindow.Ctrl_ChkSegmentShiftUp.IsChecked.Value; } }

        public static bool Settings_AutoInterpolate { get { return GuiWindow.Ctrl_ChkInterpolating.IsChecked.Value; } }

        public static bool Settings_SelectLastExtruder { get { return GuiWindow.Ctrl_ChkSelectLastExtruder.IsChecked.Value; } }

        public static bool Settings_LinkSegmentsToCtrl { get { return GuiWindow.Ctrl_ChkLinkSegsToCtrls.IsChecked.Value; } }

        public static bool Settings_AutoRealign { get { return GuiWindow.Ctrl_ChkAutoRealign.IsChecked.Value; } }

        public static bool Settings_UseAutoAttach { get { return GuiWindow.Ctrl_ChkAutoAttach.IsChecked.Value; } }

        public static bool Settings_ApplyUV { get { return GuiWindow.Ctrl_ChkCommitUVMap.IsChecked.Value; } }

        public static bool Settings_ToolTips { get { return GuiWindow.Ctrl_ChkToolTips.IsChecked.Value; } }

        public static bool Settings_FlashSelected { get { return GuiWindow.Ctrl_ChkFlashSelected.IsChecked.Value; } }

        /// <summary>
        /// Also read by SwitchInterfaceAttached to decide whether cycling is possible with a single
        /// extruder that has clones.
        /// </summary>
        public static bool Settings_CycleAllExtruder { get { return GuiWindow.Ctrl_ChkCycleAllExtruder.IsChecked.Value; } }

        /// <summary>
        /// Appends an extruder name. silent holds the lock for the duration of the add, so any
        /// selection change it causes is not reported. The lock is set back to false afterwards
        /// even when silent is false.
        /// </summary>
        public static void Extruder_AddNew(String Name, bool silent)
        {
            MxsEventLocked = silent;
            GuiWindow.Ctrl_ExtruderList.Items.Add(new ComboBoxItem() { Content = Name });
            MxsEventLocked = false;
        }

        /// <summary>
        /// Renames the item at Index; an empty name or an index outside the list changes nothing.
        /// </summary>
        public static void Extruder_SetName(Int32 Index, String Name)
        {
            if (Name != String.Empty)
            {
                if (Index > -1)
                {
                    if (Index < GuiWindow.Ctrl_ExtruderList.Items.Count)
                    {
                        ((ComboBoxItem)GuiWindow.Ctrl_ExtruderList.Items[Index]).Content = Name;
                    }
                }
            }
        }

        /// <summary>
        /// Clearing is not locked: if an item was selected, the handler reports the cleared
        /// selection as index 0, that is -1 plus 1.
        /// </summary>
        public static void Extruder_ClearList()
        {
            GuiWindow.Ctrl_ExtruderList.Items.Clear();
        }

        public static int Extruder_GetCount()
        {
            return GuiWindow.Ctrl_ExtruderList.Items.Count;
        }

        /// <summary>
        /// Zero-based position of the selection, -1 when nothing is selected; the Mxs_ event for
        /// this combo passes this value plus one.
        /// </summary>
        public static int Extruder_SelectedIndex()
        {
            return GuiWindow.Ctrl_ExtruderList.SelectedIndex;
        }

        /// <summary>
        /// Returns the selected item's text, or an empty string when nothing is selected or the
        /// selection is not a ComboBoxItem.
        /// </summary>
        public static String Extruder_SelectedItem()
        {
            ComboBoxItem item = GuiWindow.Ctrl_ExtruderList.SelectedValue as ComboBoxItem;
            if (item != null)
            {
                return (string)item.Content;
            }
            return string.Empty;
        }

        /// <summary>
        /// Out-of-range and negative indices both clear the selection instead of throwing.
        /// </summary>
        public static void Extruder_SetSelectedIndex(Int32 Index)
        {
            if (Index > -1)
            {
                if (Index < GuiWindow.Ctrl_ExtruderList.Items.Count)
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedIndex = Index;
                }
                else
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedIndex = -1;
                }
            }
            else
            {
                GuiWindow.Ctrl_ExtruderList.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Selects the first item whose text equals Name; no match clears the selection and returns
        /// false. It is not locked, so the selection change is reported unless the caller holds the
        /// lock.
        /// </summary>
        public static Boolean Extruder_SetSelectedName(String Name)
        {
            foreach (ComboBoxItem item in GuiWindow.Ctrl_ExtruderList.Items)
            {
                if ((String)item.Content == Name)
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedItem = item;
                    return true;
                }
            }
            GuiWindow.Ctrl_ExtruderList.SelectedIndex = -1;
            return false;
        }

        /// <summary>
        /// Removes the first item with this text and reports any selection change.
        /// </summary>
        public static void Extruder_Remove(String Name)
        {
            foreach (ComboBoxItem item in GuiWindow.Ctrl_ExtruderList.Items)
            {
                if ((String)item.Content == Name)
                {
                    // The return right after the removal is needed because changing Items during
                    // the foreach would make its next step throw.
                    MaxSuperExtruder.Extruder_RemoveAT(GuiWindow.Ctrl_ExtruderList.Items.IndexOf(item), false);
                    return;
                }
            }
        }

        /// <summary>
        /// Text of the item at Index, or an empty string when the index is outside the list.
        /// </summary>
        public static String Extruder_GetAT(Int32 Index)
        {
            if (Index > -1)
            {
                if (Index < GuiWindow.Ctrl_ExtruderList.Items.Count)
                {
                    return (String)((ComboBoxItem)GuiWindow.Ctrl_ExtruderList.Items[Index]).Content;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Removes the item at Index when it exists; silent suppresses the report of the selection
        /// change caused by removing the selected item. The lock is cleared on exit either way.
        /// </summary>
        public static void Extruder_RemoveAT(Int32 Index, bool silent)
        {
            MxsEventLocked = silent;
            if (Index > -1)
            {
                if (Index < GuiWindow.Ctrl_ExtruderList.Items.Count)
                {
                    GuiWindow.Ctrl_ExtruderList.Items.RemoveAt(Index);
                }
            }
            MxsEventLocked = false;
        }

        /// <summary>
        /// Moves the selection one step forward, wrapping from the last item to the first; with no
        /// selection, the first item is chosen. With 3 items, index 2 goes to 0 and index -1 goes
        /// to 0. It is not locked, so the change is reported to script.
        /// </summary>
        public static void Extruder_SelectRotateNext()
        {
            int count = GuiWindow.Ctrl_ExtruderList.Items.Count;
            int Index = GuiWindow.Ctrl_ExtruderList.SelectedIndex;
            if (Index + 1 < count)
            {
                GuiWindow.Ctrl_ExtruderList.SelectedIndex = Index + 1;
            }
            else
            {
                if (count != 0)
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedIndex = 0;
                }
                else
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Moves the selection one step back, wrapping from the first item, or from no selection,
        /// to the last; with 3 items, index 0 or -1 goes to 2.
        /// </summary>
        public static void Extruder_SelectRotatePrev()
        {
            int count = GuiWindow.Ctrl_ExtruderList.Items.Count;
            int Index = GuiWindow.Ctrl_ExtruderList.SelectedIndex;
            if (Index > 0)
            {
                GuiWindow.Ctrl_ExtruderList.SelectedIndex = Index - 1;
            }
            else
            {
                if (count != 0)
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedIndex = count - 1;
                }
                else
                {
                    GuiWindow.Ctrl_ExtruderList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Adds a control name without taking the lock, unlike Extruder_AddNew.
        /// </summary>
        public static void Controls_AddNew(String Name)
        {
            GuiWindow.Ctrl_ControlList.Items.Add(new ComboBoxItem() { Content = Name });
        }

        /// <summary>
        /// Clears the control list; with silent true the resulting selection change is not
        /// reported.
        /// </summary>
        public static void Controls_ClearList(bool silent)
        {
            MxsEventLocked = silent;
            GuiWindow.Ctrl_ControlList.Items.Clear();
            MxsEventLocked = false;
        }

        public static int Controls_GetCount()
        {
            return GuiWindow.Ctrl_ControlList.Items.Count;
        }

        /// <summary>
        /// Same bounds rule as Extruder_GetAT, applied to the control combo.
        /// </summary>
        public static String Controls_GetAT(Int32 Index)
        {
            if (Index > -1)
            {
                if (Index < GuiWindow.Ctrl_ControlList.Items.Count)
                {
                    return (String)((ComboBoxItem)GuiWindow.Ctrl_ControlList.Items[Index]).Content;
                }
            }
            return String.Empty;
        }

        public static void Controls_RemoveAT(Int32 Index, bool silent)
        {
            MxsEventLocked = silent;
            if (Index > -1)
            {
                if (Index < GuiWindow.Ctrl_ControlList.Items.Count)
                {
                    GuiWindow.Ctrl_ControlList.Items.RemoveAt(Index);
                }
            }
            MxsEventLocked = false;
        }

        /// <summary>
        /// Same clamping rule as Extruder_SetSelectedIndex for the control combo. It is not locked
        /// here; SetValue_SelectedCtrlId wraps it in the lock.
        /// </summary>
        public static void Controls_SetSelectedIndex(Int32 Index)
        {
            if (Index > -1)
            {
                if (Index < GuiWindow.Ctrl_ControlList.Items.Count)
                {
                    GuiWindow.Ctrl_ControlList.SelectedIndex = Index;
                }
                else
                {
                    GuiWindow.Ctrl_ControlList.SelectedIndex = -1;
                }
            }
            else
            {
                GuiWindow.Ctrl_ControlList.SelectedIndex = -1;
            }
        }

        public static String Controls_SelectedItem()
        {
            ComboBoxItem item = GuiWindow.Ctrl_ControlList.SelectedValue as ComboBoxItem;
            if (item != null)
            {
                return (string)item.Content;
            }
            return string.Empty;
        }

        /// <summary>
        /// Raw zero-based index, the same value Mxs_ControlList_SelectionChanged passes.
        /// </summary>
        public static int Controls_SelectedIndex()
        {
            return GuiWindow.Ctrl_ControlList.SelectedIndex;
        }

        /// <summary>
        /// Selects the first control named Name and returns whether one was found;
        /// SetValue_SelectedCtrlName is the locked variant.
        /// </summary>
        public static Boolean Controls_SetSelectedName(String Name)
        {
            foreach (ComboBoxItem item in GuiWindow.Ctrl_ControlList.Items)
            {
                if ((String)item.Content == Name)
                {
                    GuiWindow.Ctrl_ControlList.SelectedItem = item;
                    return true;
                }
            }
            GuiWindow.Ctrl_ControlList.SelectedIndex = -1;
            return false;
        }

        /// <summary>
        /// Forward step with wrap-around for the control combo, same rule as
        /// Extruder_SelectRotateNext.
        /// </summary>
        public static void Controls_SelectRotateNext()
        {
            int count = GuiWindow.Ctrl_ControlList.Items.Count;
            int Index = GuiWindow.Ctrl_ControlList.SelectedIndex;
            if (Index + 1 < count)
            {
                GuiWindow.Ctrl_ControlList.SelectedIndex = Index + 1;
            }
            else
            {
                if (count != 0)
                {
                    GuiWindow.Ctrl_ControlList.SelectedIndex = 0;
                }
                else
                {
                    GuiWindow.Ctrl_ControlList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Backward step with wrap-around for the control combo, same rule as
        /// Extruder_SelectRotatePrev.
        /// </summary>
        public static void Controls_SelectRotatePrev()
        {
            int count = GuiWindow.Ctrl_ControlList.Items.Count;
            int Index = GuiWindow.Ctrl_ControlList.SelectedIndex;
            if (Index > 0)
            {
                GuiWindow.Ctrl_ControlList.SelectedIndex = Index - 1;
            }
            else
            {
                if (count != 0)
                {
                    GuiWindow.Ctrl_ControlList.SelectedIndex = count - 1;
                }
                else
                {
                    GuiWindow.Ctrl_ControlList.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Asks script to select a clone by index through Mxs_SelectClone_Click, with a null
        /// sender. Nothing is sent while the lock is up or when the index exceeds CloneCount; with
        /// 2 clones, 0, 1 and 2 pass and 3 is dropped.
        /// </summary>
        public static void Clone_SetSelected(int index)
        {
            if (Mxs_SelectClone_Click != null && !MxsEventLocked)
            {
                if (index <= CloneCount)
                    Mxs_SelectClone_Click(null, new IndexChangedEventArgs(index));
            }
        }

        #endregion Public
        #endregion Interface - Methods

        #region Intern Of Interface - Methods

        #region Interface Events

        /// <summary>
        /// Places the eleven value spinners into MidGrid, each wrapped in a RibbonItemControl, in
        /// column 7 and rows 1 to 11; a sender that is not a SuperExtruderGui is ignored. Row
        /// order, from control number down to out vector, follows the order of interface02 to
        /// interface12 in the default language file.
        /// </summary>
        public static void MaxSuperExtruder_OnSpinnerInit(object sender, EventArgs e)
        {
            SuperExtruderGui window = sender as SuperExtruderGui;
            if (window != null)
            {
                RibbonItemControl c;
                c = new RibbonItemControl() { Content = window.spn_CtrlNumbers };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 1);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_CtrlSize };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 2);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Segments };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 3);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Relax };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 4);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Taper };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 5);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Curve };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 6);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Twist };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 7);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Rotation };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 8);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_Offset };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 9);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_InVec };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 10);
                window.MidGrid.Children.Add(c);

                c = new RibbonItemControl() { Content = window.spn_OutVec };
                Grid.SetColumn(c, 7); Grid.SetRow(c, 11);
                window.MidGrid.Children.Add(c);
            }
        }

        #endregion Interface Events

        #region Interface Elements Events
        /// <summary>
        /// Raised with an IndexChangedEventArgs holding the beta function combo's selected index,
        /// which is -1 when nothing is selected.
        /// </summary>
        public static event EventHandler Mxs_ExecuteBetaFunction_Click;
        private static void Ctrl_LanguageList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reacts only when the newly added item is not already the current Language, so
            // selecting the current name from code does not reload the file. The combo holds plain
            // strings, so both the comparison and the new Language value use the item text.
            if (!e.AddedItems.Contains(Language))
            {
                var combo = sender as ComboBox;
                if (combo != null)
                {
                    Language = combo.SelectedItem.ToString();
                    // Reloads texts with the current tooltip option; keys absent from the new
                    // language keep the previous language's text.
                    LoadLanguage(GuiWindow.Ctrl_ChkToolTips.IsChecked.Value);
                }
            }
        }

        /// <summary>
        /// Runs once per window after it loads: it notifies OnOpen subscribers, then opens or
        /// closes the extruder settings expander as read from the settings file.
        /// </summary>
        private static void gui_Loaded(object sender, RoutedEventArgs e)
        {
            if (OnOpen != null) OnOpen(GuiWindow, null);
            GuiWindow.Ctrl_ExpanderExtrSettings.IsExpanded = expanderSpinOpen;
        }

        private static void Ctrl_ExecuteBetaFunction_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_ExecuteBetaFunction_Click != null && !MxsEventLocked)
                Mxs_ExecuteBetaFunction_Click(sender, new IndexChangedEventArgs(GuiWindow.Ctrl_BetaFuncList.SelectedIndex));
        }

        /// <summary>
        /// Plain relays: each button handler below raises its Mxs_ event with empty EventArgs and
        /// the clicked control as sender, only when the event has subscribers and the lock is down.
        /// </summary>
        public static event EventHandler Mxs_SelectFromFace_Click;
        private static void Ctrl_SelectFromFace_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_SelectFromFace_Click != null && !MxsEventLocked)
                Mxs_SelectFromFace_Click(sender, new EventArgs());
        }

        /// <summary>
        /// The mask rotate and shift buttons are enabled only while extruding, as set by
        /// SwitchInterfaceAttached.
        /// </summary>
        public static event EventHandler Mxs_RotateMaskRight_Click;
        private static void Ctrl_RotateMaskRight_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_RotateMaskRight_Click != null && !MxsEventLocked)
                Mxs_RotateMaskRight_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_RotateMaskLeft_Click;
        private static void Ctrl_RotateMaskLeft_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_RotateMaskLeft_Click != null && !MxsEventLocked)
                Mxs_RotateMaskLeft_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_ShiftSelectionMaskUp_Click;
        private static void Ctrl_ShiftSelectionMaskUp_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_ShiftSelectionMaskUp_Click != null && !MxsEventLocked)
                Mxs_ShiftSelectionMaskUp_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_ShiftSelectionMaskDown_Click;
        private static void Ctrl_ShiftSelectionMaskDown_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_ShiftSelectionMaskDown_Click != null && !MxsEventLocked)
                Mxs_ShiftSelectionMaskDown_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Sends '&lt;MaxscriptCallback&gt;.ValueChanged &lt;value&gt;' to MAXScript with the value
        /// converted by Convert.ToInt32, so callback cb and value 8 give 'cb.ValueChanged 8'. When
        /// the spinner does not hold mouse capture at that moment, RunButtonUp is also called at
        /// once with the value; during a capture it is not called here.
        /// </summary>
        private static void IntSpinner_ValueChanged(object sender, EventArgs e)
        {
            MaxWpfRibbonSpinner c = sender as MaxWpfRibbonSpinner;
            if (c != null && !MxsEventLocked)
            {
                MaxscriptSDK.ExecuteMaxscriptCommand(String.Format("{0}.ValueChanged {1}", c.MaxscriptCallback, Convert.ToInt32(c.Value)));
                if (!c.IsMouseCaptured)
                    c.RunButtonUp(c.Value);
            }
        }

        /// <summary>
        /// Same as IntSpinner_ValueChanged but with the decimal value, so 0.12 gives
        /// 'cb.ValueChanged 0.12'.
        /// </summary>
        private static void FloatSpinner_ValueChanged(object sender, EventArgs e)
        {
            MaxWpfRibbonSpinner c = sender as MaxWpfRibbonSpinner;
            if (c != null && !MxsEventLocked)
            {
                // The decimal is formatted with the invariant culture, so the command text has a
                // point as the separator whatever the system's culture.
                MaxscriptSDK.ExecuteMaxscriptCommand(String.Format(CultureInfo.InvariantCulture, "{0}.ValueChanged {1}", c.MaxscriptCallback, Convert.ToDecimal(c.Value)));
                if (!c.IsMouseCaptured)
                    c.RunButtonUp(c.Value);
            }
        }

        /// <summary>
        /// Deletes the selected preset and rewrites the preset file; preset 0 and out-of-range
        /// indices are never deleted. Removing the selected combo item leaves the combo without a
        /// selection, which the handler records, and this method then selects the last preset. With
        /// 3 presets and index 2 selected, both drop to 2 entries and index 1 becomes selected. If
        /// the counts differ afterwards, LoadDefaultExtruderParams rebuilds them with index 0;
        /// write errors are ignored.
        /// </summary>
        private static void Ctrl_SaveDelete_Click(object sender, RoutedEventArgs e)
        {
            if (MaxSuperExtruder.iSelectedParams > 0 && MaxSuperExtruder.iSelectedParams < startParams.Count)
            {
                MaxSuperExtruder.startParams.RemoveAt(MaxSuperExtruder.iSelectedParams);
                if (MaxSuperExtruder.iSelectedParams < GuiWindow.Ctrl_UserSettings.Items.Count)
                {
                    GuiWindow.Ctrl_UserSettings.Items.RemoveAt(MaxSuperExtruder.iSelectedParams);
                }
                if (startParams.Count != GuiWindow.Ctrl_UserSettings.Items.Count)
                {
                    MaxSuperExtruder.iSelectedParams = 0;
                    MaxSuperExtruder.LoadDefaultExtruderParams();
                }
                else
                {
                    GuiWindow.Ctrl_UserSettings.SelectedIndex = GuiWindow.Ctrl_UserSettings.Items.Count - 1;
                }
                try
                {
                    MaxSuperExtruder.SaveUserFile();
                }
                catch { }
            }
        }

        public static event EventHandler Mxs_DeleteDuplicate_Click;
        private static void Ctrl_DeleteDuplicate_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_DeleteDuplicate_Click != null && !MxsEventLocked)
                Mxs_DeleteDuplicate_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Raised when the preset combo moves to a different index while unlocked; iSelectedParams
        /// is already updated when it fires, so SelectedParams returns the new preset.
        /// </summary>
        public static event EventHandler Mxs_UserSettingChanged;
        private static void Ctrl_UserSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            if (cmb != null)
            {
                // Only a real index change updates the field and notifies; reselecting the same
                // index only refreshes the delete button.
                if (cmb.SelectedIndex != MaxSuperExtruder.iSelectedParams)
                {
                    MaxSuperExtruder.iSelectedParams = cmb.SelectedIndex;
                    if (Mxs_UserSettingChanged != null && !MxsEventLocked)
                    {
                        Mxs_UserSettingChanged(sender, new EventArgs());
                    }
                }
                // Preset 0 and no selection (-1) disable the delete button, matching the guard in
                // Ctrl_SaveDelete_Click.
                GuiWindow.Ctrl_SaveDelete.IsEnabled = MaxSuperExtruder.iSelectedParams > 0;
            }
        }

        /// <summary>
        /// Raised with an OnSerializeEventArgs whose mxs_return the subscriber fills during the
        /// call; the handler inspects it after the call returns.
        /// </summary>
        public static event EventHandler Mxs_SaveAsked;
        private static void AskSave(object sender, RoutedEventArgs e)
        {
            if (Mxs_SaveAsked != null && !MxsEventLocked)
            {
                // mxs_return must be => String,Float,Float,Float,Float,Float,Float,Float,Int,Int,Int,Int,Bool = 13 items
                OnSerializeEventArgs args = new OnSerializeEventArgs();
                Mxs_SaveAsked(sender, args);

                // Anything other than exactly 13 slots with the right types in slots 1 to 12 is
                // dropped without a message; slot 0 is only checked when saving as new.
                if (args.mxs_return != null && args.mxs_return.Length == serializeElementsCount)
                {
                    if (args.mxs_return[1] == null || !(args.mxs_return[1] is Single)) return;
                    if (args.mxs_return[2] == null || !(args.mxs_return[2] is Single)) return;
                    if (args.mxs_return[3] == null || !(args.mxs_return[3] is Single)) return;
                    if (args.mxs_return[4] == null || !(args.mxs_return[4] is Single)) return;
                    if (args.mxs_return[5] == null || !(args.mxs_return[5] is Single)) return;
                    if (args.mxs_return[6] == null || !(args.mxs_return[6] is Single)) return;
                    if (args.mxs_return[7] == null || !(args.mxs_return[7] is Single)) return;
                    if (args.mxs_return[8] == null || !(args.mxs_return[8] is Int32)) return;
                    if (args.mxs_return[9] == null || !(args.mxs_return[9] is Int32)) return;
                    if (args.mxs_return[10] == null || !(args.mxs_return[10] is Int32)) return;
                    if (args.mxs_return[11] == null || !(args.mxs_return[11] is Int32)) return;
                    if (args.mxs_return[12] == null || !(args.mxs_return[12] is Boolean)) return;

                    // The override button replaces the selected preset in place.
                    if (sender == GuiWindow.Ctrl_SaveOverride)
                    {
                        // With no preset selected, or an index past the list, there is nothing to
                        // override and nothing is saved.
                        if (MaxSuperExtruder.iSelectedParams < 0 || MaxSuperExtruder.iSelectedParams >= startParams.Count) return;
                        // Preset 0 asks for confirmation only when askToOverride is set; answering
                        // No leaves both list and file untouched.
                        if (MaxSuperExtruder.iSelectedParams == 0 && MaxSuperExtruder.askToOverride)
                        {
                            MessageBoxResult res = MessageBox.Show("Are you sure you want to overrride default settings ?", Title, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                            if (res == MessageBoxResult.No)
                            {
                                return;
                            }
                        }
                        //override
                        args.mxs_return[0] = startParams[MaxSuperExtruder.iSelectedParams][0]; // always re-set name 
                        // The array from the subscriber is stored as the preset. The name assigned
                        // just above keeps the preset's old name, whatever the subscriber put in
                        // slot 0.
                        startParams[MaxSuperExtruder.iSelectedParams] = args.mxs_return;
                    }
                    else
                    {
                        // Save as new: a missing or non-string name becomes 'User_<count>', such
                        // as 'User_3' when three presets exist, which is also the new preset's
                        // index.
                        if (args.mxs_return[0] == null || !(args.mxs_return[0] is String))
                        {
                            args.mxs_return[0] = String.Format("User_{0}", startParams.Count);
                        }
                        startParams.Add(args.mxs_return);
                        // The new name is appended to the combo and selected as its last item,
                        // which updates iSelectedParams through the selection handler.
                        GuiWindow.Ctrl_UserSettings.Items.Add(args.mxs_return[0]);
                        GuiWindow.Ctrl_UserSettings.SelectedIndex = GuiWindow.Ctrl_UserSettings.Items.Count - 1;
                    }
                    try
                    {
                        // Both branches end by rewriting the whole preset file; write errors are
                        // swallowed, so the in-memory list can then be ahead of the file.
                        SaveUserFile();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Raised with a ParamsChangedEventArgs carrying the full nine-bit mask from
        /// GetValue_SharedParams and a null sender, whichever checkbox changed.
        /// </summary>
        public static event EventHandler Mxs_SharedParamsChanged;
        private static void SharedParamsChanged(object sender, RoutedEventArgs e)
        {
            if (Mxs_SharedParamsChanged != null && !MxsEventLocked)
                Mxs_SharedParamsChanged(null, new ParamsChangedEventArgs(GetValue_SharedParams()));
        }

        /// <summary>
        /// Reloads the language file with the checkbox's new state to set or clear all tooltips. It
        /// is not gated by the lock, so LoadSettings changing this box also triggers a reload.
        /// </summary>
        private static void Ctrl_ChkToolTips_Checked_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox chk = sender as CheckBox;
            if (chk != null)
                LoadLanguage(chk.IsChecked.Value);
        }
        /// <summary>
        /// Raised with the control combo's zero-based selected index, -1 when the selection is
        /// cleared.
        /// </summary>
        public static event EventHandler Mxs_ControlList_SelectionChanged;
        private static void Ctrl_ControlList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Mxs_ControlList_SelectionChanged != null && !MxsEventLocked)
                Mxs_ControlList_SelectionChanged(sender, new IndexChangedEventArgs((sender as ComboBox).SelectedIndex));
        }

        /// <summary>
        /// Raised with the extruder combo's index plus one: the first extruder is 1 and a cleared
        /// selection is 0.
        /// </summary>
        public static event EventHandler Mxs_ExtruderList_SelectionChanged;
        private static void Ctrl_ExtruderList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Mxs_ExtruderList_SelectionChanged != null && !MxsEventLocked)
                Mxs_ExtruderList_SelectionChanged(sender, new IndexChangedEventArgs((sender as ComboBox).SelectedIndex + 1));
        }

        public static event EventHandler Mxs_AddExtruder_Click;
        private static void Ctrl_AddExtruder_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_AddExtruder_Click != null && !MxsEventLocked)
                Mxs_AddExtruder_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Ctrl_RemExtruder is disabled only in the no-extruder state, so this can fire whenever an
        /// extruder exists.
        /// </summary>
        public static event EventHandler Mxs_RemExtruder_Click;
        private static void Ctrl_RemExtruder_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_RemExtruder_Click != null && !MxsEventLocked)
                Mxs_RemExtruder_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Attach is enabled only while detached and detach only while attached, so each click
        /// reaches script in the matching state.
        /// </summary>
        public static event EventHandler Mxs_AttachToPoly_Click;
        private static void Ctrl_AttachToPoly_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_AttachToPoly_Click != null && !MxsEventLocked)
                Mxs_AttachToPoly_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_DetachFromPoly_Click;
        private static void Ctrl_DetachFromPoly_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_DetachFromPoly_Click != null && !MxsEventLocked)
                Mxs_DetachFromPoly_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Raised for both checking and unchecking with the new state; UpdateGui sets this toggle
        /// under the lock, so its own writes are not echoed.
        /// </summary>
        public static event EventHandler Mxs_StartExtrude_ChangedState;
        private static void Ctrl_StartExtrude_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_StartExtrude_ChangedState != null && !MxsEventLocked)
                Mxs_StartExtrude_ChangedState(sender, new StateEventArgs((sender as ToggleButton).IsChecked.Value));
        }

        /// <summary>
        /// Commit is enabled only while extruding.
        /// </summary>
        public static event EventHandler Mxs_CommitExtrude_Click;
        private static void Ctrl_CommitExtrude_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_CommitExtrude_Click != null && !MxsEventLocked)
                Mxs_CommitExtrude_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Raised with the script settings expander's new IsExpanded value on both expand and
        /// collapse.
        /// </summary>
        public static event EventHandler Mxs_MainSettings_ExpChanged;
        private static void Ctrl_ExpanderSettings_ExpChanged(object sender, RoutedEventArgs e)
        {
            if (Mxs_MainSettings_ExpChanged != null && !MxsEventLocked)
                Mxs_MainSettings_ExpChanged(sender, new StateEventArgs(GuiWindow.Ctrl_ExpanderSettings.IsExpanded));
        }

        /// <summary>
        /// Previous and next extruder only relay the click; the selection is not changed here.
        /// </summary>
        public static event EventHandler Mxs_PrevExtruder_Click;
        private static void Ctrl_PrevExtruder_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_PrevExtruder_Click != null && !MxsEventLocked)
                Mxs_PrevExtruder_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_NextExtruder_Click;
        private static void Ctrl_NextExtruder_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_NextExtruder_Click != null && !MxsEventLocked)
                Mxs_NextExtruder_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Control navigation is relayed the same way and is enabled only while extruding.
        /// </summary>
        public static event EventHandler Mxs_PrevControls_Click;
        private static void Ctrl_PrevControls_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_PrevControls_Click != null && !MxsEventLocked)
                Mxs_PrevControls_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_NextControls_Click;
        private static void Ctrl_NextControls_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_NextControls_Click != null && !MxsEventLocked)
                Mxs_NextControls_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Relays the relax toggle's new state. The enable rules for the relax spinner and curve
        /// editor read this toggle but are only recomputed at the next UpdateGui.
        /// </summary>
        public static event EventHandler Mxs_EnableRelax_ChangedState;
        private static void Ctrl_EnableRelax_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_EnableRelax_ChangedState != null && !MxsEventLocked)
                Mxs_EnableRelax_ChangedState(sender, new StateEventArgs((sender as ToggleButton).IsChecked.Value));
        }

        /// <summary>
        /// The Freeze, TurboSmooth and Interpolate toggles relay their new state and are enabled
        /// only while attached.
        /// </summary>
        public static event EventHandler Mxs_EnableFreeze_ChangedState;
        private static void Ctrl_EnableFreeze_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_EnableFreeze_ChangedState != null && !MxsEventLocked)
                Mxs_EnableFreeze_ChangedState(sender, new StateEventArgs((sender as ToggleButton).IsChecked.Value));
        }

        public static event EventHandler Mxs_EnableTurboSmooth_ChangedState;
        private static void Ctrl_EnableTurboSmooth_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_EnableTurboSmooth_ChangedState != null && !MxsEventLocked)
                Mxs_EnableTurboSmooth_ChangedState(sender, new StateEventArgs((sender as ToggleButton).IsChecked.Value));
        }

        /// <summary>
        /// Raised with the selected curve type, 1 to 4, after the toggles have been made mutually
        /// exclusive.
        /// </summary>
        public static event EventHandler Mxs_CurveType_Changed;
        /// <summary>
        /// A newly checked toggle unchecks the other three under the lock, so their Unchecked
        /// events come back here and are ignored, then the type is reported. Clicking the toggle
        /// that is already checked unchecks it, and that is undone under the lock without an event.
        /// For example, with A checked, clicking C unchecks A, B and D and reports 3; clicking C
        /// again leaves C checked and reports nothing.
        /// </summary>
        private static void Ctrl_CurveType_Changed(object sender, RoutedEventArgs e)
        {
            ToggleButton tg = sender as ToggleButton;
            if (tg != null && !MxsEventLocked)
            {
                int curveType = 0; // type value
                if (tg.IsChecked.Value) // new
                {
                    MxsEventLocked = true;
                    // -1 is reported only for a sender other than the four toggles wired in
                    // AddEventHandler.
                    curveType = -1; // default error value
                    if (tg == GuiWindow.Ctrl_CurveTypeA)
                    {
                        GuiWindow.Ctrl_CurveTypeB.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeC.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeD.IsChecked = false;
                        curveType = 1;
                    }
                    else if (tg == GuiWindow.Ctrl_CurveTypeB)
                    {
                        GuiWindow.Ctrl_CurveTypeA.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeC.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeD.IsChecked = false;
                        curveType = 2;
                    }
                    else if (tg == GuiWindow.Ctrl_CurveTypeC)
                    {
                        GuiWindow.Ctrl_CurveTypeA.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeB.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeD.IsChecked = false;
                        curveType = 3;
                    }
                    else if (tg == GuiWindow.Ctrl_CurveTypeD)
                    {
                        GuiWindow.Ctrl_CurveTypeA.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeB.IsChecked = false;
                        GuiWindow.Ctrl_CurveTypeC.IsChecked = false;
                        curveType = 4;
                    }
                    MxsEventLocked = false;
                    if (Mxs_CurveType_Changed != null)
                    {
                        Mxs_CurveType_Changed(sender, new IndexChangedEventArgs(curveType));
                        return;
                    }
                }
                else // reclick -> check self
                {
                    MxsEventLocked = true;
                    tg.IsChecked = true; // re-check
                    MxsEventLocked = false;
                }
            }
        }

        /// <summary>
        /// The five curve-editor buttons relay plain clicks; they are enabled only while extruding,
        /// and the relax editor also needs the relax toggle.
        /// </summary>
        public static event EventHandler Mxs_EditCurve_Twist_Click;
        private static void Ctrl_EditCurve_Twist_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_EditCurve_Twist_Click != null && !MxsEventLocked)
                Mxs_EditCurve_Twist_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_EditCurve_Taper_Click;
        private static void Ctrl_EditCurve_Taper_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_EditCurve_Taper_Click != null && !MxsEventLocked)
                Mxs_EditCurve_Taper_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_EditCurve_Rotation_Click;
        private static void Ctrl_EditCurve_Rotation_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_EditCurve_Rotation_Click != null && !MxsEventLocked)
                Mxs_EditCurve_Rotation_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_EditCurve_Relax_Click;
        private static void Ctrl_EditCurve_Relax_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_EditCurve_Relax_Click != null && !MxsEventLocked)
                Mxs_EditCurve_Relax_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_EditCurve_TaperCurve_Click;
        private static void Ctrl_EditCurve_TaperCurve_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_EditCurve_TaperCurve_Click != null && !MxsEventLocked)
                Mxs_EditCurve_TaperCurve_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Remove-all is enabled when hasclone is true; remove-current is enabled when
        /// SelectedClone is not 0.
        /// </summary>
        public static event EventHandler Mxs_RemAllClone_Click;
        private static void Ctrl_RemAllClone_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_RemAllClone_Click != null && !MxsEventLocked)
                Mxs_RemAllClone_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_RemCurrentClone_Click;
        private static void Ctrl_RemCurrentClone_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_RemCurrentClone_Click != null && !MxsEventLocked)
                Mxs_RemCurrentClone_Click(sender, new EventArgs());
        }

        /// <summary>
        /// New clone is enabled only while extruding.
        /// </summary>
        public static event EventHandler Mxs_AddNewClone_Click;
        private static void Ctrl_AddNewClone_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_AddNewClone_Click != null && !MxsEventLocked)
                Mxs_AddNewClone_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Raised with an IndexChangedEventArgs holding the clone index to select, 0 to CloneCount,
        /// by the prev and next buttons and by Clone_SetSelected.
        /// </summary>
        public static event EventHandler Mxs_SelectClone_Click;
        /// <summary>
        /// Steps back through 0 to CloneCount with wrap-around: with CloneCount 3, index 2 goes to
        /// 1 and index 0 goes to 3. With no clones nothing is sent. SelectedClone itself changes
        /// only when script calls SetValue_SelectedCloneId.
        /// </summary>
        private static void Ctrl_PrevClone_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_SelectClone_Click != null && !MxsEventLocked)
            {
                if (CloneCount > 0)
                {
                    if (SelectedClone > 0)
                    {
                        Mxs_SelectClone_Click(sender, new IndexChangedEventArgs(SelectedClone - 1));
                    }
                    else
                        Mxs_SelectClone_Click(sender, new IndexChangedEventArgs(CloneCount));
                }
            }
        }

        /// <summary>
        /// Steps forward with wrap-around: with CloneCount 3, index 1 goes to 2 and index 3 goes to
        /// 0. An index above CloneCount, left over from a larger count, also wraps to 0.
        /// </summary>
        private static void Ctrl_NextClone_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_SelectClone_Click != null && !MxsEventLocked)
            {
                if (CloneCount > 0)
                {
                    if (SelectedClone < CloneCount)
                    {
                        Mxs_SelectClone_Click(sender, new IndexChangedEventArgs(SelectedClone + 1));
                    }
                    else
                        Mxs_SelectClone_Click(sender, new IndexChangedEventArgs(0));
                }
            }
        }

        /// <summary>
        /// Custom buttons 2 to 4 relay plain clicks; their default tooltips are tip19 to tip21.
        /// </summary>
        public static event EventHandler Mxs_CustomButton2_Click;
        private static void Ctrl_CustomButton2_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_CustomButton2_Click != null && !MxsEventLocked)
                Mxs_CustomButton2_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_CustomButton3_Click;
        private static void Ctrl_CustomButton3_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_CustomButton3_Click != null && !MxsEventLocked)
                Mxs_CustomButton3_Click(sender, new EventArgs());
        }

        public static event EventHandler Mxs_CustomButton4_Click;
        private static void Ctrl_CustomButton4_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_CustomButton4_Click != null && !MxsEventLocked)
                Mxs_CustomButton4_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Reached from Ctrl_DuplicateChain, the only control wired to this handler.
        /// </summary>
        public static event EventHandler Mxs_CustomButton6_Click;
        private static void Ctrl_CustomButton6_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_CustomButton6_Click != null && !MxsEventLocked)
                Mxs_CustomButton6_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Manual realign is enabled only while extruding.
        /// </summary>
        public static event EventHandler Mxs_ManualRealign_Click;
        private static void Ctrl_ManualRealign_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_ManualRealign_Click != null && !MxsEventLocked)
                Mxs_ManualRealign_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Add-poly-modifier is enabled in every state SwitchInterfaceAttached sets.
        /// </summary>
        public static event EventHandler Mxs_AddPolyMod_Click;
        private static void Ctrl_AddPolyMod_Click(object sender, RoutedEventArgs e)
        {
            if (Mxs_AddPolyMod_Click != null && !MxsEventLocked)
                Mxs_AddPolyMod_Click(sender, new EventArgs());
        }

        /// <summary>
        /// Relays the interpolate toggle's new state.
        /// </summary>
        public static event EventHandler Mxs_Interpolate_ChangedState;
        private static void Ctrl_Interpolate_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_Interpolate_ChangedState != null && !MxsEventLocked)
                Mxs_Interpolate_ChangedState(sender, new StateEventArgs((sender as ToggleButton).IsChecked.Value));
        }

        /// <summary>
        /// The option checkboxes below relay their new state as StateEventArgs. The
        /// SetValue_Settings_ setters change them under the lock, while changes made by
        /// LoadSettings are relayed.
        /// </summary>
        public static event EventHandler Mxs_ChkCommitUVMap_ChangedState;
        private static void Ctrl_ChkCommitUVMap_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkCommitUVMap_ChangedState != null && !MxsEventLocked)
                Mxs_ChkCommitUVMap_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkAutoRealign_ChangedState;
        private static void Ctrl_ChkAutoRealign_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkAutoRealign_ChangedState != null && !MxsEventLocked)
                Mxs_ChkAutoRealign_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkLinkSegsToCtrls_ChangedState;
        private static void Ctrl_ChkLinkSegsToCtrls_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkLinkSegsToCtrls_ChangedState != null && !MxsEventLocked)
                Mxs_ChkLinkSegsToCtrls_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkSelectLastExtruder_ChangedState;
        private static void Ctrl_ChkSelectLastExtruder_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkSelectLastExtruder_ChangedState != null && !MxsEventLocked)
                Mxs_ChkSelectLastExtruder_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkAutoAttach_ChangedState;
        private static void Ctrl_ChkAutoAttach_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkAutoAttach_ChangedState != null && !MxsEventLocked)
                Mxs_ChkAutoAttach_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkInterpolating_ChangedState;
        private static void Ctrl_ChkInterpolating_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkInterpolating_ChangedState != null && !MxsEventLocked)
                Mxs_ChkInterpolating_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkVerbose_ChangedState;
        private static void Ctrl_ChkVerbose_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkVerbose_ChangedState != null && !MxsEventLocked)
                Mxs_ChkVerbose_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkFlashSelected_ChangedState;
        private static void Ctrl_ChkFlashSelected_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkFlashSelected_ChangedState != null && !MxsEventLocked)
                Mxs_ChkFlashSelected_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        /// <summary>
        /// This option's state also feeds the cycling rule in SwitchInterfaceAttached.
        /// </summary>
        public static event EventHandler Mxs_ChkCycleAllExtruder_ChangedState;
        private static void Ctrl_ChkCycleAllExtruder_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkCycleAllExtruder_ChangedState != null && !MxsEventLocked)
                Mxs_ChkCycleAllExtruder_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkSegmentsShiftUp_ChangedState;
        private static void Ctrl_ChkSegmentsShiftUp_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkSegmentsShiftUp_ChangedState != null && !MxsEventLocked)
                Mxs_ChkSegmentsShiftUp_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        public static event EventHandler Mxs_ChkAllowMultipleParent_ChangedState;
        private static void Ctrl_ChkAllowMultipleParent_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_ChkAllowMultipleParent_ChangedState != null && !MxsEventLocked)
                Mxs_ChkAllowMultipleParent_ChangedState(sender, new StateEventArgs((sender as CheckBox).IsChecked.Value));
        }

        /// <summary>
        /// HideSpline is a toggle button, so its sender is cast to ToggleButton rather than
        /// CheckBox.
        /// </summary>
        public static event EventHandler Mxs_EnableHideSpline_ChangedState;
        private static void Ctrl_EnableHideSpline_ChangedState(object sender, RoutedEventArgs e)
        {
            if (Mxs_EnableHideSpline_ChangedState != null && !MxsEventLocked)
                Mxs_EnableHideSpline_ChangedState(sender, new StateEventArgs((sender as ToggleButton).IsChecked.Value));
        }

        #endregion Interface Elements Events

        #endregion Intern Of Interface - Methods
    }
}
