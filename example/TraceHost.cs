// Plays the host application, which can't be had here: loads or creates the trace component,
// shows its measurement-setup button, opens the trace window and saves the component on exit.
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Vector.CANalyzer;
using Vector.CANalyzer.Trace;

namespace TraceHost
{
    /// <summary>
    /// The host's main window: the measurement setup with the component's buttons.
    /// </summary>
    public class MainWindow : Form
    {
        /// <summary>
        /// Path the component is read from when the window is built and written back to when it
        /// closes; Main sets it to trace.cfg when no argument is given.
        /// </summary>
        private string mConfigurationPath;
        private ComponentWrapper mWrapper;

        public MainWindow(string configurationPath)
        {
            mConfigurationPath = configurationPath;
            // An existing file restores the whole wrapper, layout included, by deserializing it;
            // without one, a new wrapper starts with a fresh HostApplication and the default
            // layout.
            if (File.Exists(configurationPath))
            {
                using (FileStream stream = File.OpenRead(configurationPath))
                {
                    mWrapper = (ComponentWrapper)new BinaryFormatter().Deserialize(stream);
                }
            }
            else
            {
                mWrapper = new ComponentWrapper(new HostApplication());
            }
            Text = "Measurement setup";
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Fill;
            Button openButton = new Button();
            openButton.AutoSize = true;
            // The button's text is the enabled image's path; no image is loaded.
            openButton.Text = mWrapper.OpenWindowButton.EnabledImagePath;
            // Each click builds a new modal TraceWindow over the same wrapper, so layout changes
            // made in one window carry into the next and into the saved file.
            openButton.Click += delegate { new TraceWindow(mWrapper).ShowDialog(this); };
            buttons.Controls.Add(openButton);
            for (int buttonIndex = 0; buttonIndex < mWrapper.NumberOfAdditionalButtons; buttonIndex++)
            {
                // Copies the loop variable so each handler captures its own index; a for-loop
                // variable is shared by all closures, so without the copy every button would pass
                // NumberOfAdditionalButtons.
                int index = buttonIndex;
                Button additionalButton = new Button();
                additionalButton.AutoSize = true;
                additionalButton.Text = mWrapper.get_AdditionalButton(index).EnabledImagePath;
                additionalButton.Click += delegate { mWrapper.AdditionalButtonClicked(index); };
                buttons.Controls.Add(additionalButton);
            }
            Controls.Add(buttons);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The holder is detached first, then the wrapper is written to the configuration file,
            // which File.Create creates or truncates, and it is disposed only after it is saved.
            mWrapper.UnadviseTraceControlHolder();
            using (FileStream stream = File.Create(mConfigurationPath))
            {
                new BinaryFormatter().Serialize(stream, mWrapper);
            }
            mWrapper.Dispose();
            base.OnFormClosed(e);
        }

        [STAThread]
        public static void Main(string[] args)
        {
            Application.Run(new MainWindow(args.Length > 0 ? args[0] : "trace.cfg"));
        }
    }

    /// <summary>
    /// The host's native trace window: hands the component its control and shows it, with the
    /// splitters where the component's layout settings put them.
    /// </summary>
    public class TraceWindow : Form, INativeTraceControlHolder
    {
        private ComponentWrapper mWrapper;
        /// <summary>
        /// Both splitters are created in TraceControl when the wrapper fetches the control and stay
        /// null until then; OnLoad and OnFormClosed read them.
        /// </summary>
        private SplitContainer mVerticalSplitter;
        private SplitContainer mHorizontalSplitter;

        public TraceWindow(ComponentWrapper wrapper)
        {
            mWrapper = wrapper;
            Text = "Trace";
            ClientSize = new Size(800, 600);
            // The holder must be advised before Control is read: the tests expect Control to be
            // null while no holder is advised, and setting Dock on null would throw.
            mWrapper.AdviseTraceControlHolder(this);
            Control control = mWrapper.Control;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
        }

        /// <summary>
        /// Each read builds a fresh tree, a vertical split whose right panel holds a horizontal
        /// split, and repoints both fields at it; the tests expect the wrapper to cache the result.
        /// </summary>
        public Control TraceControl
        {
            get
            {
                mVerticalSplitter = new SplitContainer();
                mVerticalSplitter.Orientation = Orientation.Vertical;
                mHorizontalSplitter = new SplitContainer();
                mHorizontalSplitter.Orientation = Orientation.Horizontal;
                mHorizontalSplitter.Dock = DockStyle.Fill;
                mVerticalSplitter.Panel2.Controls.Add(mHorizontalSplitter);
                mVerticalSplitter.Panel1.BorderStyle = BorderStyle.Fixed3D;
                mHorizontalSplitter.Panel1.BorderStyle = BorderStyle.Fixed3D;
                mHorizontalSplitter.Panel2.BorderStyle = BorderStyle.Fixed3D;
                return mVerticalSplitter;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Positions come from the component's layout settings: 150 and 290 for a new
            // component.
            mVerticalSplitter.SplitterDistance = mWrapper.SerializableSettings.VerticalSplitterPos;
            mHorizontalSplitter.SplitterDistance = mWrapper.SerializableSettings.HorizontalSplitterPos;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Splitter positions go back into the settings before the control is released, so the
            // next window and MainWindow's save see them; after UnadviseTraceControl the wrapper
            // fetches a new control on the next read.
            mWrapper.SerializableSettings.VerticalSplitterPos = mVerticalSplitter.SplitterDistance;
            mWrapper.SerializableSettings.HorizontalSplitterPos = mHorizontalSplitter.SplitterDistance;
            mWrapper.UnadviseTraceControl();
            base.OnFormClosed(e);
        }
    }
}
