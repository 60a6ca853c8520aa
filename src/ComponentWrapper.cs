/*
 * Connects a trace window to the host application. It supplies the images for the open-window
 * button. It fetches the window's control from a holder that is attached later, and keeps that
 * control once fetched. It also carries the layout settings that are saved with the configuration.
 * AdviseTraceControlHolder must be called before Control can return anything other than null. The
 * application and the settings are written under the keys "Application" and "GUIConfiguration",
 * and the deserializing constructor reads them back under the same keys.
 */
using System;
using Vector.CANalyzer;
using Vector.CANalyzer.Serialization;

namespace Vector.CANalyzer.Trace
{
    [Serializable]
    [RequiredApplicationVersion(72)]
    [Versionable(1, 0, 1)]
    public class ComponentWrapper : IControlProvider, IComponent, IDisposable, IMeasurementSetupButtonClient, System.Runtime.Serialization.ISerializable, INETTraceComponentWrapper
    {
        #region Member Variables

        /// <summary>
        /// Host application reference; it is written out under "Application" and read back by the
        /// deserializing constructor.
        /// </summary>
        private IApplication mApp;
        private MeasurementSetupButtonInfo msBtnInfo;
        /// <summary>
        /// Never null after construction, because both constructors either create a store or
        /// restore one.
        /// </summary>
        private SerializationStore mSerializationStore;
        private System.Windows.Forms.Control mTraceControl;
        /// <summary>
        /// Set only through AdviseTraceControlHolder; until then Control returns null.
        /// </summary>
        private INativeTraceControlHolder mTraceControlHolder;

        #endregion
        
        public ComponentWrapper(IApplication app)
        {
            mApp = app;
            mSerializationStore = new SerializationStore();
            // Button setup is shared with the deserializing path, so both constructors end in the
            // same state apart from the restored data.
            InitializeComponentWrapper();
        }
        /// <summary>
        /// The application entry has no fallback, so if it is missing GetValue throws and the load
        /// fails.
        /// </summary>
        public ComponentWrapper(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Called when an existing configuration is loaded
            mApp = (IApplication)info.GetValue("Application", typeof(IApplication));
            TryRestoreSerializationStore(info);
            InitializeComponentWrapper();
        }
        private void TryRestoreSerializationStore(System.Runtime.Serialization.SerializationInfo info)
        {
            try
            {
                // A configuration without a "GUIConfiguration" entry raises
                // SerializationException; the catch substitutes a store with default values so
                // loading still succeeds.
                mSerializationStore = (SerializationStore)info.GetValue("GUIConfiguration", typeof(SerializationStore));
            }
            catch (System.Runtime.Serialization.SerializationException)
            {
                mSerializationStore = new SerializationStore();
            }
        }

        private void InitializeComponentWrapper()
        {
            msBtnInfo = new MeasurementSetupButtonInfo();
            msBtnInfo.EnabledImagePath	= "view_trace_on.wmf";
			msBtnInfo.DisabledImagePath	= "view_trace_off.wmf";
			msBtnInfo.SelectedImagePath	= "view_trace_sel.wmf";
            // No control is fetched yet; the first read of Control asks the holder for it.
            mTraceControl = null;
        }

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Called to store the current configuration
            info.AddValue("Application", mApp);
            // These key names must match the ones read by the deserializing constructor and
            // TryRestoreSerializationStore.
            info.AddValue("GUIConfiguration", mSerializationStore);
        }
        #region IControlProvider Members

        public System.Windows.Forms.Control Control
        {
            get
            {
                // Fetches lazily and caches the result; the holder is not asked again until an
                // Unadvise call clears the field. If the holder returns null, the next read asks
                // it again.
                if (mTraceControl == null && mTraceControlHolder != null)
                {
                    mTraceControl = mTraceControlHolder.TraceControl;
                }
                return mTraceControl;
            }
        }

        #endregion

        #region IComponent Members

        public void Dispose()
        {
        }

        #endregion

        #region IMeasurementSetupButtonClient Members

        public void AdditionalButtonClicked(int buttonIndex)
        {
            // Nothing to do
        }

        public ushort NumberOfAdditionalButtons
        {
            get
            {
                return 0;
            }
        }

        public MeasurementSetupButtonInfo OpenWindowButton
        {
            get
            {
                // Returns the same instance every time, the one built in
                // InitializeComponentWrapper.
                return msBtnInfo;
            }
        }

        public MeasurementSetupButtonInfo get_AdditionalButton(int buttonIndex)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region INETTraceComponentWrapper Members

        public void AdviseTraceControlHolder(INativeTraceControlHolder holder)
        {
            // Replaces the holder but keeps any control already cached; call UnadviseTraceControl
            // first if Control should fetch from the new holder.
            mTraceControlHolder = holder;
        }

        public void UnadviseTraceControlHolder()
        {
            // Clearing both fields makes Control return null until a new holder is advised.
            mTraceControl = null;
            mTraceControlHolder = null;
        }

        public void UnadviseTraceControl()
        {
            // The holder stays attached, so the next read of Control fetches a fresh control from
            // it.
            mTraceControl = null;
        }

        public ITraceSerializableSettings SerializableSettings
        {
            // Returns the live store, so any setter called on it changes what GetObjectData writes
            // next.
            get { return mSerializationStore; }
        }

        #endregion
    }
}
