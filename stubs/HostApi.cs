// Stands in for the host application's API, which can't be had here: only what the plug-in
// calls or implements, and the application object that the host hands in.
using System;

namespace Vector.CANalyzer
{
    /// <summary>
    /// The host application as a component sees it; the plug-in keeps it and saves it.
    /// </summary>
    public interface IApplication
    {
    }

    /// <summary>
    /// The application object that the host hands to a component; the saved configuration
    /// carries it under "Application".
    /// </summary>
    [Serializable]
    public class HostApplication : IApplication
    {
    }

    /// <summary>
    /// A component whose control the host shows in its window.
    /// </summary>
    public interface IControlProvider
    {
        System.Windows.Forms.Control Control { get; }
    }

    /// <summary>
    /// A component that the host ends with Dispose.
    /// </summary>
    public interface IComponent
    {
        void Dispose();
    }

    /// <summary>
    /// A component that puts a button, and perhaps more, into the host's measurement setup.
    /// </summary>
    public interface IMeasurementSetupButtonClient
    {
        void AdditionalButtonClicked(int buttonIndex);
        ushort NumberOfAdditionalButtons { get; }
        MeasurementSetupButtonInfo OpenWindowButton { get; }
        MeasurementSetupButtonInfo get_AdditionalButton(int buttonIndex);
    }

    /// <summary>
    /// The images of one measurement-setup button.
    /// </summary>
    public class MeasurementSetupButtonInfo
    {
        private string mEnabledImagePath;
        private string mDisabledImagePath;
        private string mSelectedImagePath;

        public string EnabledImagePath
        {
            get { return mEnabledImagePath; }
            set { mEnabledImagePath = value; }
        }
        public string DisabledImagePath
        {
            get { return mDisabledImagePath; }
            set { mDisabledImagePath = value; }
        }
        public string SelectedImagePath
        {
            get { return mSelectedImagePath; }
            set { mSelectedImagePath = value; }
        }
    }

    /// <summary>
    /// The oldest host version that loads the component; the host reads it, nothing here does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequiredApplicationVersionAttribute : Attribute
    {
        public RequiredApplicationVersionAttribute(int version)
        {
        }
    }
}

namespace Vector.CANalyzer.Serialization
{
    /// <summary>
    /// The version that a component's saved configuration carries; the host reads it, nothing
    /// here does.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class VersionableAttribute : Attribute
    {
        public VersionableAttribute(ushort major, ushort minor, ushort build)
        {
        }
    }
}
