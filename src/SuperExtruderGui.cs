/*
 * Gives outside code a set of named handles to the window's controls, builds eleven numeric
 * spinners when the process's entry module is 3dsmax.exe, and swaps every listed control between
 * two sets of resource keys for a dark or a light look. Callers reach controls through the Ctrl_
 * properties, which only return existing fields, and through the spn_ properties, which stay null
 * unless the constructor's host check passed. OnSpinnerInit fires after all spinners are assigned,
 * and only then. SetStyle looks each key up at call time, so the window's resources must hold both
 * key families. Closing the window resets MaxSuperExtruder.Open and calls
 * MaxSuperExtruder.CloseGui before base closing runs.
 */
namespace SuperExtruder
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using WPFCustomControls;
    using Brush = System.Windows.Media.Brush;

    /// <summary>
    /// SuperExtruderGui
    /// </summary>
    public partial class SuperExtruderGui : Window
    {
        /// <summary>
        /// Width given to each of the eleven spinners built in the constructor; changing it resizes
        /// them all at once.
        /// </summary>
        private const double spinner_width = 60;

        /// <summary>
        /// Static, so one subscription covers every window instance created later. It is raised
        /// with the new window as sender and null as the event args, so handlers must not read e.
        /// It is raised only after all eleven spin properties are set, and never when the host
        /// check fails.
        /// </summary>
        public static event EventHandler OnSpinnerInit;

        /// <summary>
        /// Returns the MidGrid element itself. Like every Ctrl_ getter below it builds nothing and
        /// returns the same instance on each call, so handlers attached through it stay on the real
        /// control.
        /// </summary>
        public Grid Ctrl_MiddleGrid
        {
            get
            {
                return this.MidGrid;
            }
        }

        /// <summary>
        /// Returns label1. SetStyle restyles that label through this property, so label1 never
        /// appears under its own name there.
        /// </summary>
        public Label Ctrl_LB_Clone
        {
            get
            {
                return this.label1;
            }
        }

        /// <summary>
        /// The four mask buttons map to button31, button32, button34 and button35 in that order.
        /// button33, which sits between them, is exposed as Ctrl_DeleteDuplicate.
        /// </summary>
        public Button Ctrl_ShiftMaskDown
        {
            get
            {
                return this.button31;
            }
        }

        public Button Ctrl_ShiftMaskUp
        {
            get
            {
                return this.button32;
            }
        }

        public Button Ctrl_RotateMaskLeft
        {
            get
            {
                return this.button34;
            }
        }

        public Button Ctrl_RotateMaskRight
        {
            get
            {
                return this.button35;
            }
        }

        /// <summary>
        /// Unlike most neighbours, the clone navigation pair maps to fields named bt_prev_clone and
        /// bt_next_clone, not numbered ones.
        /// </summary>
        public Button Ctrl_PrevClone
        {
            get
            {
                return this.bt_prev_clone;
            }
        }
        public Button Ctrl_NextClone
        {
            get
            {
                return this.bt_next_clone;
            }
        }

        /// <summary>
        /// The extruder workflow controls map to button1 through button6 in order: add, remove,
        /// attach, detach, start and commit.
        /// </summary>
        public Button Ctrl_AddExtruder
        {
            get
            {
                return this.button1;
            }
        }

        public Button Ctrl_RemExtruder
        {
            get
            {
                return this.button2;
            }
        }

        public Button Ctrl_AttachToPoly
        {
            get
            {
                return this.button3;
            }
        }

        public Button Ctrl_DetachFromPoly
        {
            get
            {
                return this.button4;
            }
        }

        /// <summary>
        /// This is a ToggleButton while its neighbours are Buttons, so SetStyle gives it a
        /// ToggleButton style key. WPF throws when a Style's TargetType does not fit the element,
        /// and SetStyle's catch would then stop the restyle at this control.
        /// </summary>
        public ToggleButton Ctrl_StartExtrude
        {
            get
            {
                return this.button5;
            }
        }

        public Button Ctrl_CommitExtrude
        {
            get
            {
                return this.button6;
            }
        }

        /// <summary>
        /// The four list controls map to comboBox1, comboBox2, comboBox4 and comboBox5. comboBox3
        /// is exposed further down as Ctrl_UserSettings.
        /// </summary>
        public ComboBox Ctrl_ExtruderList
        {
            get
            {
                return this.comboBox1;
            }
        }

        public ComboBox Ctrl_ControlList
        {
            get
            {
                return this.comboBox2;
            }
        }

        public ComboBox Ctrl_LanguageList
        {
            get
            {
                return this.comboBox4;
            }
        }

        public ComboBox Ctrl_BetaFuncList
        {
            get
            {
                return this.comboBox5;
            }
        }
        /// <summary>
        /// Spinner properties are set only by the constructor through their private setters, and
        /// only when the host check passes. Otherwise they stay null, so callers should check for
        /// null before use. The constructor creates and stores them but adds none of them to a
        /// panel.
        /// </summary>
        public MaxWpfRibbonSpinner spn_CtrlNumbers
        {
            get;
            private set;
        }

        /// <summary>
        /// Built with range 0 to 999, start 0, Scale 0.01 and Precision 3.
        /// </summary>
        public MaxWpfRibbonSpinner spn_CtrlSize
        {
            get;
            private set;
        }

        /// <summary>
        /// Built with range 1 to 9999, start 1, and the same whole-step settings as
        /// spn_CtrlNumbers.
        /// </summary>
        public MaxWpfRibbonSpinner spn_Segments
        {
            get;
            private set;
        }

        /// <summary>
        /// Built with range 0 to 30, start 0, Scale 0.01 and Precision 3.
        /// </summary>
        public MaxWpfRibbonSpinner spn_Relax
        {
            get;
            private set;
        }

        public MaxWpfRibbonSpinner spn_Taper
        {
            get;
            private set;
        }

        public MaxWpfRibbonSpinner spn_Curve
        {
            get;
            private set;
        }

        /// <summary>
        /// Built with the widest signed range of the set, -10000 to 10000, and Scale 0.2.
        /// </summary>
        public MaxWpfRibbonSpinner spn_Twist
        {
            get;
            private set;
        }

        /// <summary>
        /// Built with range -180 to 180, start 0 and Scale 0.2, the same Scale as spn_Twist.
        /// </summary>
        public MaxWpfRibbonSpinner spn_Rotation
        {
            get;
            private set;
        }

        /// <summary>
        /// Its callback string ends in CB_SPN_OffsetVec rather than CB_SPN_Offset, so property name
        /// and callback name cannot be derived from each other.
        /// </summary>
        public MaxWpfRibbonSpinner spn_Offset
        {
            get;
            private set;
        }

        /// <summary>
        /// Built with a much larger maximum, 9999999, than spn_OutVec's 100, although both start at
        /// 0.
        /// </summary>
        public MaxWpfRibbonSpinner spn_InVec
        {
            get;
            private set;
        }

        public MaxWpfRibbonSpinner spn_OutVec
        {
            get;
            private set;
        }


        /// <summary>
        /// The five curve editor buttons map to button7 through button11 in the order relax, taper,
        /// curve, twist, rotation.
        /// </summary>
        public Button Ctrl_EditCurve_Relax
        {
            get
            {
                return this.button7;
            }
        }

        public Button Ctrl_EditCurve_Taper
        {
            get
            {
                return this.button8;
            }
        }

        public Button Ctrl_EditCurve_Curve
        {
            get
            {
                return this.button9;
            }
        }

        public Button Ctrl_EditCurve_Twist
        {
            get
            {
                return this.button10;
            }
        }

        public Button Ctrl_EditCurve_Rotation
        {
            get
            {
                return this.button11;
            }
        }

        /// <summary>
        /// The enable toggles map to tgbutton2, tgbutton3, tgbutton4 and tgbutton10. The curve type
        /// toggles take tgbutton5 to tgbutton8, and interpolate takes tgbutton9.
        /// </summary>
        public ToggleButton Ctrl_EnableFreeze
        {
            get
            {
                return this.tgbutton2;
            }
        }

        public ToggleButton Ctrl_EnableTurboSmooth
        {
            get
            {
                return this.tgbutton3;
            }
        }

        public ToggleButton Ctrl_EnableRelax
        {
            get
            {
                return this.tgbutton4;
            }
        }

        public ToggleButton Ctrl_EnableHideSpline
        {
            get
            {
                return this.tgbutton10;
            }
        }
        
        public ToggleButton Ctrl_CurveTypeA
        {
            get
            {
                return this.tgbutton5;
            }
        }

        public ToggleButton Ctrl_CurveTypeB
        {
            get
            {
                return this.tgbutton6;
            }
        }

        public ToggleButton Ctrl_CurveTypeC
        {
            get
            {
                return this.tgbutton7;
            }
        }

        public ToggleButton Ctrl_CurveTypeD
        {
            get
            {
                return this.tgbutton8;
            }
        }

        public ToggleButton Ctrl_Interpolate
        {
            get
            {
                return this.tgbutton9;
            }
        }

        /// <summary>
        /// Single action buttons map to scattered numbers: button12, button13, button19 to
        /// button21, button36, button16 to button18, button30 and button33. When wiring a new
        /// button, check the field here rather than assuming a sequence.
        /// </summary>
        public Button Ctrl_AddPolyMod
        {
            get
            {
                return this.button12;
            }
        }

        public Button Ctrl_ManualRealign
        {
            get
            {
                return this.button13;
            }
        }

        public Button Ctrl_AddNewClone
        {
            get
            {
                return this.button19;
            }
        }

        public Button Ctrl_RemCurrentClone
        {
            get
            {
                return this.button20;
            }
        }

        public Button Ctrl_RemAllClone
        {
            get
            {
                return this.button21;
            }
        }

        public Button Ctrl_SelectFromFace
        {
            get
            {
                return this.button36;
            }
        }

        /// <summary>
        /// Custom buttons 2 to 4 map to button16, button17 and button18.
        /// </summary>
        public Button Ctrl_CustomButton2
        {
            get
            {
                return this.button16;
            }
        }

        public Button Ctrl_CustomButton3
        {
            get
            {
                return this.button17;
            }
        }

        public Button Ctrl_CustomButton4
        {
            get
            {
                return this.button18;
            }
        }

        public Button Ctrl_DuplicateChain
        {
            get
            {
                return this.button30;
            }
        }
        public Button Ctrl_DeleteDuplicate
        {
            get
            {
                return this.button33;
            }
        }

        /// <summary>
        /// The five expanders are the only controls whose dark style key ends in -d2 rather than
        /// -d1. Their light key still ends in -1.
        /// </summary>
        public Expander Ctrl_ExpanderSettings
        {
            get
            {
                return this.SettingsExpander;
            }
        }

        public Expander Ctrl_ExpanderAbout
        {
            get
            {
                return this.AboutExpander;
            }
        }

        public Expander Ctrl_ExpanderMain
        {
            get
            {
                return this.MainExpander;
            }
        }

        public Expander Ctrl_ExpanderExtrSettings
        {
            get
            {
                return this.ExtrSettingsExpander;
            }
        }

        public Expander Ctrl_ExpanderAdvanced
        {
            get
            {
                return this.AdvancedExpander;
            }
        }

        /// <summary>
        /// Extruder and control-set stepping buttons map to button25 through button28 in the order
        /// prev extruder, next extruder, prev controls, next controls.
        /// </summary>
        public Button Ctrl_PrevExtruder
        {
            get
            {
                return this.button25;
            }
        }

        public Button Ctrl_NextExtruder
        {
            get
            {
                return this.button26;
            }
        }

        public Button Ctrl_PrevControls
        {
            get
            {
                return this.button27;
            }
        }

        public Button Ctrl_NextControls
        {
            get
            {
                return this.button28;
            }
        }

        /// <summary>
        /// Maps to button37. It is the action button paired with Ctrl_BetaFuncList.
        /// </summary>
        public Button Ctrl_ExecuteBetaFunction
        {
            get
            {
                return this.button37;
            }
        }

        /// <summary>
        /// Maps to comboBox3. The save override, save new and delete buttons below map to button22,
        /// button23 and button24.
        /// </summary>
        public ComboBox Ctrl_UserSettings
        {
            get
            {
                return this.comboBox3;
            }
        }

        public Button Ctrl_SaveOverride
        {
            get
            {
                return this.button22;
            }
        }

        public Button Ctrl_SaveNew
        {
            get
            {
                return this.button23;
            }
        }

        public Button Ctrl_SaveDelete
        {
            get
            {
                return this.button24;
            }
        }

        /// <summary>
        /// Option checkboxes exposed here run from checkBox10 to checkBox21 in order. checkBox1 to
        /// checkBox9 have no property, and SetStyle styles them directly by field.
        /// </summary>
        public CheckBox Ctrl_ChkSegmentShiftUp
        {
            get
            {
                return this.checkBox10;
            }
        }

        public CheckBox Ctrl_ChkVerbose
        {
            get
            {
                return this.checkBox11;
            }
        }

        public CheckBox Ctrl_ChkAllowMultipleParent
        {
            get
            {
                return this.checkBox12;
            }
        }

        public CheckBox Ctrl_ChkInterpolating
        {
            get
            {
                return this.checkBox13;
            }
        }

        public CheckBox Ctrl_ChkAutoAttach
        {
            get
            {
                return this.checkBox14;
            }
        }

        public CheckBox Ctrl_ChkSelectLastExtruder
        {
            get
            {
                return this.checkBox15;
            }
        }

        public CheckBox Ctrl_ChkLinkSegsToCtrls
        {
            get
            {
                return this.checkBox16;
            }
        }

        public CheckBox Ctrl_ChkAutoRealign
        {
            get
            {
                return this.checkBox17;
            }
        }

        public CheckBox Ctrl_ChkCommitUVMap
        {
            get
            {
                return this.checkBox18;
            }
        }

        public CheckBox Ctrl_ChkToolTips
        {
            get
            {
                return this.checkBox19;
            }
        }
         
        public CheckBox Ctrl_ChkFlashSelected
        {
            get
            {
                return this.checkBox20;
            }
        }

        public CheckBox Ctrl_ChkCycleAllExtruder
        {
            get
            {
                return this.checkBox21;
            }
        }

        /// <summary>
        /// Turns a GDI+ Bitmap into a frozen WPF BitmapSource, or returns null if any step throws.
        /// The constructor assigns the result straight to bmpAbout.Source, so a failed conversion
        /// just leaves that image empty. The caller keeps ownership of bt; only the temporary
        /// HBITMAP is released here.
        /// </summary>
        private BitmapSource GetBitmapSourceFromHBitmap(Bitmap bt)
        {
            // Starts at zero so the finally block can tell whether GetHbitmap produced a handle.
            // If GetHbitmap throws, there is nothing to delete.
            IntPtr hBitmap = IntPtr.Zero;
            try
            {
                // The GDI bitmap is copied into the BitmapSource and deleted in finally.
                hBitmap = bt.GetHbitmap();
                // The zero palette handle means no palette is passed, and Int32Rect.Empty takes
                // the whole bitmap. The size options ask for the bitmap's own width and height, so
                // a 64 by 64 source stays 64 by 64 with no scaling.
                BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(bt.Width, bt.Height));
                // Freezing makes the source immutable, so it can be shared across threads and WPF
                // need not track changes. The CanFreeze check avoids the exception Freeze throws
                // on an object that cannot be frozen.
                if (bitmapSource.CanFreeze)
                {
                    bitmapSource.Freeze();
                }
                return bitmapSource;
            }
            catch
            {
                // Any failure, including one from GetHbitmap or the conversion, is turned into a
                // null result instead of propagating.
                return null;
            }
            finally
            {
                // Runs after the return value is computed and on the error path too, so the handle
                // is released whether the method returns a source or null.
                if (hBitmap != IntPtr.Zero) DeleteObject(hBitmap);
            }
        }

        /// <summary>
        /// Frees a GDI object, here the bitmap handle made by GetHbitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Applies one of two resource families to the listed controls: keys ending in -d1 (and -d2
        /// for expanders) when dark is true, keys ending in -1 otherwise. FindResource searches
        /// this window's resources and then up the tree to application resources, and throws if a
        /// key is missing. That exception, or a failed cast, is caught below. Assignments made
        /// before the failure remain in place, so the window can be left partly restyled. The two
        /// branches must list the same controls; a control added to only one keeps its old style
        /// after switching.
        /// </summary>
        public void SetStyle(bool dark)
        {
            try
            {
                if (dark)
                {
                    // Dark borders take BorderBrush-d1, while the light branch uses
                    // CheckMarkBrush-1 for the same six borders. The two key families are not
                    // named in parallel.
                    this.border1.BorderBrush = (Brush)this.FindResource("BorderBrush-d1");
                    this.border2.BorderBrush = (Brush)this.FindResource("BorderBrush-d1");
                    this.border4.BorderBrush = (Brush)this.FindResource("BorderBrush-d1");
                    this.border5.BorderBrush = (Brush)this.FindResource("BorderBrush-d1");
                    this.border6.BorderBrush = (Brush)this.FindResource("BorderBrush-d1");
                    this.border7.BorderBrush = (Brush)this.FindResource("BorderBrush-d1");
                    // Buttons are reached through the Ctrl_ properties, which return the same
                    // field instances, so setting Style here changes the controls on screen.
                    this.Ctrl_PrevClone.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_NextClone.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_AddExtruder.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_RemExtruder.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_AttachToPoly.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_DetachFromPoly.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_CommitExtrude.Style = (Style)this.FindResource("Button-Style-d1");
                    // All five combo boxes, including Ctrl_UserSettings further down, share one
                    // ComboBox key per theme.
                    this.Ctrl_ExtruderList.Style = (Style)this.FindResource("ComboBox-Style-d1");
                    this.Ctrl_ControlList.Style = (Style)this.FindResource("ComboBox-Style-d1");
                    this.Ctrl_LanguageList.Style = (Style)this.FindResource("ComboBox-Style-d1");
                    this.Ctrl_BetaFuncList.Style = (Style)this.FindResource("ComboBox-Style-d1");
                    // Every ToggleButton in the list, including the start and enable toggles, gets
                    // the ToggleButton key so its Style TargetType fits.
                    this.Ctrl_StartExtrude.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_EditCurve_Relax.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_EditCurve_Taper.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_EditCurve_Curve.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_EditCurve_Twist.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_EditCurve_Rotation.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_AddPolyMod.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_ManualRealign.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_AddNewClone.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_RemCurrentClone.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_RemAllClone.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_CustomButton2.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_CustomButton3.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_CustomButton4.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_ExecuteBetaFunction.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_DuplicateChain.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_DeleteDuplicate.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_EnableFreeze.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_EnableTurboSmooth.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_EnableRelax.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_CurveTypeA.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_CurveTypeB.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_CurveTypeC.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_CurveTypeD.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_Interpolate.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_UserSettings.Style = (Style)this.FindResource("ComboBox-Style-d1");
                    this.Ctrl_PrevExtruder.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_NextExtruder.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_PrevControls.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_NextControls.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_SaveOverride.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_SaveNew.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_SaveDelete.Style = (Style)this.FindResource("Button-Style-d1");
                    // Expanders use the -d2 key in the dark branch, the one place the suffix
                    // differs from -d1.
                    this.Ctrl_ExpanderSettings.Style = (Style)this.FindResource("Expander-Style-d2");
                    this.Ctrl_ExpanderAbout.Style = (Style)this.FindResource("Expander-Style-d2");
                    this.Ctrl_ExpanderMain.Style = (Style)this.FindResource("Expander-Style-d2");
                    this.Ctrl_ExpanderExtrSettings.Style = (Style)this.FindResource("Expander-Style-d2");
                    this.Ctrl_ExpanderAdvanced.Style = (Style)this.FindResource("Expander-Style-d2");
                    // The twelve exposed option checkboxes, checkBox10 to checkBox21, are styled
                    // through their properties. The nine unexposed ones follow after the labels.
                    this.Ctrl_ChkSegmentShiftUp.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkVerbose.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkAllowMultipleParent.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkInterpolating.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkAutoAttach.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkSelectLastExtruder.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkLinkSegsToCtrls.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkAutoRealign.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkCommitUVMap.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkToolTips.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkFlashSelected.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ChkCycleAllExtruder.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.Ctrl_ShiftMaskDown.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_ShiftMaskUp.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_RotateMaskLeft.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_RotateMaskRight.Style = (Style)this.FindResource("Button-Style-d1");
                    this.Ctrl_EnableHideSpline.Style = (Style)this.FindResource("ToggleButton-Style-d1");
                    this.Ctrl_SelectFromFace.Style = (Style)this.FindResource("Button-Style-d1");
                    // label1 is styled through Ctrl_LB_Clone, and label2 to label20 by field. All
                    // twenty share one Label key.
                    this.Ctrl_LB_Clone.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label2.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label3.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label4.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label5.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label6.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label7.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label8.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label9.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label10.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label11.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label12.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label13.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label14.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label15.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label16.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label17.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label18.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label19.Style = (Style)this.FindResource("Label-Style-d1");
                    this.label20.Style = (Style)this.FindResource("Label-Style-d1");
                    // label21 gets only a Foreground brush, not a Style, so its other visual
                    // settings are left as they are. Dark uses CheckMarkBrush-d1 and light uses
                    // CheckMarkBrush-1.
                    this.label21.Foreground = (Brush)this.FindResource("CheckMarkBrush-d1");
                    // checkBox1 to checkBox9 have no Ctrl_ property and are reached by field, so
                    // they must stay listed here for both themes.
                    this.checkBox1.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox2.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox3.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox4.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox5.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox6.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox7.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox8.Style = (Style)this.FindResource("CheckBox-Style-d1");
                    this.checkBox9.Style = (Style)this.FindResource("CheckBox-Style-d1");
                }
                else
                {
                    // The light branch mirrors the dark one line for line with -1 keys. Keep the
                    // order and membership identical when adding a control.
                    this.border1.BorderBrush = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.border2.BorderBrush = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.border4.BorderBrush = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.border5.BorderBrush = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.border6.BorderBrush = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.border7.BorderBrush = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.Ctrl_PrevClone.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_NextClone.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_AddExtruder.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_RemExtruder.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_AttachToPoly.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_DetachFromPoly.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_CommitExtrude.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_ExtruderList.Style = (Style)this.FindResource("ComboBox-Style-1");
                    this.Ctrl_ControlList.Style = (Style)this.FindResource("ComboBox-Style-1");
                    this.Ctrl_LanguageList.Style = (Style)this.FindResource("ComboBox-Style-1");
                    this.Ctrl_BetaFuncList.Style = (Style)this.FindResource("ComboBox-Style-1");
                    this.Ctrl_StartExtrude.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_EditCurve_Relax.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_EditCurve_Taper.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_EditCurve_Curve.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_EditCurve_Twist.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_EditCurve_Rotation.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_AddPolyMod.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_ManualRealign.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_AddNewClone.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_RemCurrentClone.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_RemAllClone.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_CustomButton2.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_CustomButton3.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_CustomButton4.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_ExecuteBetaFunction.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_DuplicateChain.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_DeleteDuplicate.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_EnableFreeze.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_EnableTurboSmooth.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_EnableRelax.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_CurveTypeA.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_CurveTypeB.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_CurveTypeC.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_CurveTypeD.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_Interpolate.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_UserSettings.Style = (Style)this.FindResource("ComboBox-Style-1");
                    this.Ctrl_PrevExtruder.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_NextExtruder.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_PrevControls.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_NextControls.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_SaveOverride.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_SaveNew.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_SaveDelete.Style = (Style)this.FindResource("Button-Style-1");
                    // Expanders return to the plain -1 key in light mode, the same suffix as every
                    // other light key.
                    this.Ctrl_ExpanderSettings.Style = (Style)this.FindResource("Expander-Style-1");
                    this.Ctrl_ExpanderAbout.Style = (Style)this.FindResource("Expander-Style-1");
                    this.Ctrl_ExpanderMain.Style = (Style)this.FindResource("Expander-Style-1");
                    this.Ctrl_ExpanderExtrSettings.Style = (Style)this.FindResource("Expander-Style-1");
                    this.Ctrl_ExpanderAdvanced.Style = (Style)this.FindResource("Expander-Style-1");
                    this.Ctrl_ChkSegmentShiftUp.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkVerbose.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkAllowMultipleParent.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkInterpolating.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkAutoAttach.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkSelectLastExtruder.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkLinkSegsToCtrls.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkAutoRealign.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkCommitUVMap.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkToolTips.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkFlashSelected.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ChkCycleAllExtruder.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.Ctrl_ShiftMaskDown.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_ShiftMaskUp.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_RotateMaskLeft.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_RotateMaskRight.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_EnableHideSpline.Style = (Style)this.FindResource("ToggleButton-Style-1");
                    this.Ctrl_SelectFromFace.Style = (Style)this.FindResource("Button-Style-1");
                    this.Ctrl_LB_Clone.Style = (Style)this.FindResource("Label-Style-1");
                    this.label2.Style = (Style)this.FindResource("Label-Style-1");
                    this.label3.Style = (Style)this.FindResource("Label-Style-1");
                    this.label4.Style = (Style)this.FindResource("Label-Style-1");
                    this.label5.Style = (Style)this.FindResource("Label-Style-1");
                    this.label6.Style = (Style)this.FindResource("Label-Style-1");
                    this.label7.Style = (Style)this.FindResource("Label-Style-1");
                    this.label8.Style = (Style)this.FindResource("Label-Style-1");
                    this.label9.Style = (Style)this.FindResource("Label-Style-1");
                    this.label10.Style = (Style)this.FindResource("Label-Style-1");
                    this.label11.Style = (Style)this.FindResource("Label-Style-1");
                    this.label12.Style = (Style)this.FindResource("Label-Style-1");
                    this.label13.Style = (Style)this.FindResource("Label-Style-1");
                    this.label14.Style = (Style)this.FindResource("Label-Style-1");
                    this.label15.Style = (Style)this.FindResource("Label-Style-1");
                    this.label16.Style = (Style)this.FindResource("Label-Style-1");
                    this.label17.Style = (Style)this.FindResource("Label-Style-1");
                    this.label18.Style = (Style)this.FindResource("Label-Style-1");
                    this.label19.Style = (Style)this.FindResource("Label-Style-1");
                    this.label20.Style = (Style)this.FindResource("Label-Style-1");
                    this.label21.Foreground = (Brush)this.FindResource("CheckMarkBrush-1");
                    this.checkBox1.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox2.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox3.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox4.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox5.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox6.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox7.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox8.Style = (Style)this.FindResource("CheckBox-Style-1");
                    this.checkBox9.Style = (Style)this.FindResource("CheckBox-Style-1");
                }
            }
            catch (Exception ex)
            {
                // Shows the exception text under the tool's title with a Hand icon, which is the
                // same value as MessageBoxImage.Error. The method then returns normally, so the
                // caller cannot tell the restyle stopped early.
                MessageBox.Show(ex.Message, MaxSuperExtruder.Title, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Builds the window's contents. It then fills in the title and version, creates the
        /// spinners only in the expected host, notifies OnSpinnerInit subscribers, and finally
        /// loads the about image. InitializeComponent must run first, because the named fields used
        /// afterwards are null until it has.
        /// </summary>
        public SuperExtruderGui()
        {
            InitializeComponent();
            Title = MaxSuperExtruder.Title;

            // Appends the version string as a new inline, so any text already inside aboutVersion
            // stays in front of it.
            aboutVersion.Inlines.Add(MaxSuperExtruder.AsmVersion);

            Assembly entryAssembly = Assembly.GetEntryAssembly();
            // The module name comparison is exact and case-sensitive. An entry module with
            // different casing, or any other host, skips spinner creation, leaves all eleven spn_
            // properties null and does not raise OnSpinnerInit.
            if (entryAssembly.ManifestModule.Name== "3dsmax.exe")
            {
                //Creating Number Spinner
                MaxWpfRibbonSpinner numSpin = new MaxWpfRibbonSpinner();
                // Each spinner gets the FillSpace ribbon resize style, the shared width, a range
                // and start value, Scale, Precision, a visible text box, a name, disabled tool
                // tips and a callback string. The start value always lies inside the range. Here 1
                // lies in 1 to 9999, and this spinner uses Scale 1 and Precision 0 where the
                // fractional spinners use 0.01 and 3.
                numSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                numSpin.Width = SuperExtruderGui.spinner_width;
                numSpin.Min = 1;
                numSpin.Max = 9999;
                numSpin.Value = 1;
                numSpin.Scale = 1;
                numSpin.Precision = 0;
                numSpin.ShowTextBox = true;
                // This Name is spn_CtrlNumber without the trailing s of the property
                // spn_CtrlNumbers, so a lookup by Name must use this spelling.
                numSpin.Name = "spn_CtrlNumber";
                numSpin.IsToolTipEnabled = false;
                // The callback string names a global SuperExtruder entry with a CB_SPN_ prefix;
                // each spinner below follows the same pattern with its own suffix.
                numSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_CtrlNumber";
                this.spn_CtrlNumbers = numSpin;

                MaxWpfRibbonSpinner sizeSpin = new MaxWpfRibbonSpinner();
                sizeSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                sizeSpin.Width = SuperExtruderGui.spinner_width;
                sizeSpin.Min = 0;
                sizeSpin.Max = 999;
                sizeSpin.Value = 0;
                // Uses the 0.01 Scale and Precision 3 of the fractional spinners, over range 0 to
                // 999 starting at 0.
                sizeSpin.Scale = 0.01M;
                sizeSpin.Precision = 3;
                sizeSpin.ShowTextBox = true;
                sizeSpin.Name = "spn_CtrlSize";
                sizeSpin.IsToolTipEnabled = false;
                sizeSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_CtrlSize";
                this.spn_CtrlSize = sizeSpin;

                MaxWpfRibbonSpinner segmentSpin = new MaxWpfRibbonSpinner();
                segmentSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                segmentSpin.Width = SuperExtruderGui.spinner_width;
                segmentSpin.Min = 1;
                segmentSpin.Max = 9999;
                segmentSpin.Value = 1;
                segmentSpin.Scale = 1;
                segmentSpin.Precision = 0;
                segmentSpin.ShowTextBox = true;
                segmentSpin.Name = "spn_Segments";
                segmentSpin.IsToolTipEnabled = false;
                segmentSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_Segments";
                this.spn_Segments = segmentSpin;

                MaxWpfRibbonSpinner relaxSpin = new MaxWpfRibbonSpinner();
                relaxSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                relaxSpin.Width = SuperExtruderGui.spinner_width;
                relaxSpin.Min = 0;
                // The ceiling is 30, far below the 100 of taper and curve. Values are written as
                // decimal literals with the M suffix.
                relaxSpin.Max = 30.0M;
                relaxSpin.Value = 0;
                relaxSpin.Scale = 0.01M;
                relaxSpin.Precision = 3;
                relaxSpin.ShowTextBox = true;
                relaxSpin.Name = "spn_Relax";
                relaxSpin.IsToolTipEnabled = false;
                relaxSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_Relax";
                this.spn_Relax = relaxSpin;

                MaxWpfRibbonSpinner taperSpin = new MaxWpfRibbonSpinner();
                taperSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                taperSpin.Width = SuperExtruderGui.spinner_width;
                // Taper and curve share a symmetric range of -100 to 100, starting at 0, the
                // middle of the range.
                taperSpin.Min = -100;
                taperSpin.Max = 100;
                taperSpin.Value = 0;
                taperSpin.Scale = 0.01M;
                taperSpin.Precision = 3;
                taperSpin.ShowTextBox = true;
                taperSpin.Name = "spn_Taper";
                taperSpin.IsToolTipEnabled = false;
                taperSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_Taper";
                this.spn_Taper = taperSpin;

                MaxWpfRibbonSpinner curveSpin = new MaxWpfRibbonSpinner();
                curveSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                curveSpin.Width = SuperExtruderGui.spinner_width;
                curveSpin.Min = -100;
                curveSpin.Max = 100;
                curveSpin.Value = 0;
                curveSpin.Scale = 0.01M;
                curveSpin.Precision = 3;
                curveSpin.ShowTextBox = true;
                curveSpin.Name = "spn_Curve";
                curveSpin.IsToolTipEnabled = false;
                curveSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_Curve";
                this.spn_Curve = curveSpin;

                MaxWpfRibbonSpinner twistSpin = new MaxWpfRibbonSpinner();
                twistSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                twistSpin.Width = SuperExtruderGui.spinner_width;
                // Twist and rotation both step with Scale 0.2, but twist spans -10000 to 10000
                // while rotation stops at -180 and 180.
                twistSpin.Min = -10000;
                twistSpin.Max = 10000;
                twistSpin.Value = 0.0M;
                twistSpin.Scale = 0.2M;
                twistSpin.Precision = 3;
                twistSpin.ShowTextBox = true;
                twistSpin.Name = "spn_Twist";
                twistSpin.IsToolTipEnabled = false;
                twistSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_Twist";
                this.spn_Twist = twistSpin;

                MaxWpfRibbonSpinner rotationSpin = new MaxWpfRibbonSpinner();
                rotationSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                rotationSpin.Width = SuperExtruderGui.spinner_width;
                rotationSpin.Min = -180;
                rotationSpin.Max = 180;
                rotationSpin.Value = 0;
                rotationSpin.Scale = 0.2M;
                rotationSpin.Precision = 3;
                rotationSpin.ShowTextBox = true;
                rotationSpin.Name = "spn_Rotation";
                rotationSpin.IsToolTipEnabled = false;
                rotationSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_Rotation";
                this.spn_Rotation = rotationSpin;

                MaxWpfRibbonSpinner offsetSpin = new MaxWpfRibbonSpinner();
                offsetSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                offsetSpin.Width = SuperExtruderGui.spinner_width;
                offsetSpin.Min = 0.0M;
                offsetSpin.Max = 100.0M;
                offsetSpin.Value = 0.0M;
                offsetSpin.Scale = 0.01M;
                offsetSpin.Precision = 3;
                offsetSpin.ShowTextBox = true;
                offsetSpin.Name = "spn_Offset";
                offsetSpin.IsToolTipEnabled = false;
                // The callback suffix OffsetVec differs from the Name spn_Offset, so search for
                // this string, not the name, when tracing the handler.
                offsetSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_OffsetVec";
                this.spn_Offset = offsetSpin;

                MaxWpfRibbonSpinner inVecSpin = new MaxWpfRibbonSpinner();
                inVecSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                inVecSpin.Width = SuperExtruderGui.spinner_width;
                inVecSpin.Min = 0.0M;
                // The maximum of 9999999 is set far above spn_OutVec's 100, so the two vector
                // spinners accept very different ranges despite identical steps.
                inVecSpin.Max = 9999999;
                inVecSpin.Value = 0.0M;
                inVecSpin.Scale = 0.01M;
                inVecSpin.Precision = 3;
                inVecSpin.ShowTextBox = true;
                inVecSpin.Name = "spn_InVec";
                inVecSpin.IsToolTipEnabled = false;
                inVecSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_InVec";
                this.spn_InVec = inVecSpin;

                MaxWpfRibbonSpinner outVecSpin = new MaxWpfRibbonSpinner();
                outVecSpin.ResizeStyle = Autodesk.Windows.RibbonItemResizeStyles.FillSpace;
                outVecSpin.Width = SuperExtruderGui.spinner_width;
                outVecSpin.Min = 0.0M;
                outVecSpin.Max = 100.0M;
                outVecSpin.Value = 0.0M;
                outVecSpin.Scale = 0.01M;
                outVecSpin.Precision = 3;
                outVecSpin.ShowTextBox = true;
                outVecSpin.Name = "spn_OutVec";
                outVecSpin.IsToolTipEnabled = false;
                outVecSpin.MaxscriptCallback = "::SuperExtruder.CB_SPN_OutVec";
                this.spn_OutVec = outVecSpin;

                // Raised only after the eleventh spinner is stored, so a handler can read every
                // spn_ property without finding null. It runs while the constructor is still
                // executing, before bmpAbout has its source.
                if (OnSpinnerInit != null)
                {
                    // Passes null as the EventArgs; handlers receive the window as sender.
                    OnSpinnerInit(this, null);
                }
            }
            // Runs whatever the host, so the about image is set even when no spinners were built.
            // A null result from the conversion leaves the image with no source.
            this.bmpAbout.Source = this.GetBitmapSourceFromHBitmap(Resource.MyAvatar);
        }

        /// <summary>
        /// Clears MaxSuperExtruder.Open and calls MaxSuperExtruder.CloseGui before base.OnClosing
        /// raises the Closing event. Both steps therefore happen even if a Closing handler later
        /// sets e.Cancel to keep the window open.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            MaxSuperExtruder.Open = false;
            MaxSuperExtruder.CloseGui();
            base.OnClosing(e);
        }
    }
}
