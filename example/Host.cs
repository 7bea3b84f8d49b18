// Plays the host (3ds Max) for the panel, on the stand-ins in stubs/: a plain main window, the
// panel opened through StartGui in the no-extruder state, and answers to the two events whose
// jobs the host finishes.
// Spinner edits end as MAXScript commands on the console.
using System;
using System.Windows;
using SuperExtruder;

namespace SuperExtruderHost
{
    public static class Host
    {
        [STAThread]
        public static void Main()
        {
            Application app = new Application();
            Window main = new Window() { Title = "3ds Max (stand-in)", Width = 640, Height = 480 };
            main.Show();

            SuperExtruderGui gui = null;
            // Once the panel is open, the host pushes its state: no extruder yet, so Save, Remove
            // and the spinners stay off until Add Extruder.
            MaxSuperExtruder.OnOpen += (sender, e) =>
            {
                gui = (SuperExtruderGui)sender;
                MaxSuperExtruder.UpdateGui(false, false, true, false, false, false, false);
            };

            // A preset from the panel's values: name, seven Singles, four Int32s and a Boolean.
            MaxSuperExtruder.Mxs_SaveAsked += (sender, e) => ((OnSerializeEventArgs)e).mxs_return = new Object[]
            {
                MaxSuperExtruder.Extruder_SelectedItem(),
                (float)gui.spn_Rotation.Value, (float)gui.spn_Curve.Value, (float)gui.spn_Taper.Value,
                (float)gui.spn_Twist.Value, (float)gui.spn_Relax.Value, (float)gui.spn_Offset.Value,
                (float)gui.spn_CtrlSize.Value,
                Array.IndexOf(new bool?[] { gui.Ctrl_CurveTypeA.IsChecked, gui.Ctrl_CurveTypeB.IsChecked, gui.Ctrl_CurveTypeC.IsChecked, gui.Ctrl_CurveTypeD.IsChecked }, true) + 1,
                (int)gui.spn_CtrlNumbers.Value, (int)gui.spn_Segments.Value, (int)MaxSuperExtruder.GetValue_SharedParams(),
                gui.Ctrl_EnableRelax.IsChecked.Value
            };

            MaxSuperExtruder.Mxs_AddExtruder_Click += (sender, e) =>
            {
                MaxSuperExtruder.Extruder_AddNew("Extruder" + (MaxSuperExtruder.Extruder_GetCount() + 1), true);
                MaxSuperExtruder.SetValue_SelectedExtruderId(MaxSuperExtruder.Extruder_GetCount() - 1);
                MaxSuperExtruder.UpdateGui(false, true, false, false, false, false, false);
            };

            MaxSuperExtruder.StartGui(false);
            app.Run(main);
        }
    }
}
