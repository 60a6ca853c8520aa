/*
 * Holds the trace window layout settings and converts them to and from the host's serialization
 * data. Both constructors start by applying defaults. The deserializing constructor then overrides
 * a field only when its entry exists and can be read as the right type, and it rejects enum
 * numbers that match no member. GetObjectData writes each field under the key constants so that a
 * later load finds them. As a result, a value missing from a saved configuration keeps its default
 * instead of making the load fail.
 */
using System;
using System.Runtime.Serialization;
using Vector.CANalyzer;

namespace Vector.CANalyzer.Trace
{
    [Serializable]
    internal class SerializationStore : System.Runtime.Serialization.ISerializable, ITraceSerializableSettings
    {
        #region Constants

        /// <summary>
        /// The GetObjectData method and the deserializing constructor share these keys; renaming
        /// one means older configurations load that value as its default.
        /// </summary>
        private static string sVertSplitterPos = "VerticalSplitterPos";
        private static string sVertSplitterExp = "VerticalSplitterExpanded";
        private static string sHorzSplitterPos = "HorizontalSplitterPos";
        private static string sHorzSplitterExp = "HorizontalSplitterExpanded";
        private static string sActiveView = "ActiveExplorerView";
        private static string sActiveSearchType = "ActiveSearchType";
        private static string sActiveFilterTab = "ActiveFilterTab";

        #endregion
        
        #region Member Variables

        private int mVerticalSplitterPos;
        private bool mVerticalSplitterExpanded;
        private int mHorizontalSplitterPos;
        private bool mHorizontalSplitterExpanded;
        private TraceExplorerContent mActiveExplorerView;
        private SearchType mActiveSearchType;
        private int mActiveFilterTab;

        #endregion

        /// <summary>
        /// Used when no saved configuration exists; every setting starts at its default.
        /// </summary>
        public SerializationStore()
        {
            InitializeDefaultValues();
        }

        #region Properties

        public int VerticalSplitterPos
        {
            get { return mVerticalSplitterPos; }
            set { mVerticalSplitterPos = value; }
        }
        public bool VerticalSplitterExpanded
        {
            get { return mVerticalSplitterExpanded; }
            set { mVerticalSplitterExpanded = value; }
        }
        public int HorizontalSplitterPos
        {
            get { return mHorizontalSplitterPos; }
            set { mHorizontalSplitterPos = value; }
        }
        public bool HorizontalSplitterExpanded
        {
            get { return mHorizontalSplitterExpanded; }
            set { mHorizontalSplitterExpanded = value; }
        }
        public TraceExplorerContent ActiveExplorerView
        {
            get { return mActiveExplorerView; }
            set { mActiveExplorerView = value; }
        }
        public SearchType ActiveSearchType
        {
            get { return mActiveSearchType; }
            set { mActiveSearchType = value; }
        }
        public int ActiveFilterTab
        {
            get { return mActiveFilterTab; }
            set { mActiveFilterTab = value; }
        }


        #endregion

        #region ISerializable Members

        /// <summary>
        /// Called by the formatter when ComponentWrapper restores "GUIConfiguration".
        /// </summary>
        protected SerializationStore(SerializationInfo info, StreamingContext context)
        {
            // Defaults are applied first so that each TryGet call gets the current default as its
            // fallback; for example, a missing horizontal position leaves 290.
            InitializeDefaultValues();
            mVerticalSplitterPos = TryGetInt32(info, sVertSplitterPos, mVerticalSplitterPos);
            mVerticalSplitterExpanded = TryGetBoolean(info, sVertSplitterExp, mVerticalSplitterExpanded);
            mHorizontalSplitterPos = TryGetInt32(info, sHorzSplitterPos, mHorizontalSplitterPos);
            mHorizontalSplitterExpanded = TryGetBoolean(info, sHorzSplitterExp, mHorizontalSplitterExpanded);
            // Read as an integer and range-checked: a stored 7 is not a TraceExplorerContent
            // member, so the view stays PredefinedFilterView.
            int newView = TryGetInt32(info, sActiveView, (int)mActiveExplorerView);
            if (Enum.IsDefined(typeof(TraceExplorerContent), newView))
            {
                mActiveExplorerView = (TraceExplorerContent)newView;
            }
            // Same check for the search type: a stored 4 matches no member, so TextSearch is kept.
            int newSearch = TryGetInt32(info, sActiveSearchType, (int)mActiveSearchType);
            if (Enum.IsDefined(typeof(SearchType), newSearch))
            {
                // avoid to load Search type from cfg that was deleted in Trace V2.2
                mActiveSearchType = (SearchType)newSearch;
            }
            // The filter tab has no range check; any stored integer is accepted.
            mActiveFilterTab = TryGetInt32(info, sActiveFilterTab, mActiveFilterTab);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(sVertSplitterPos, mVerticalSplitterPos);
            info.AddValue(sVertSplitterExp, mVerticalSplitterExpanded);
            info.AddValue(sHorzSplitterPos, mHorizontalSplitterPos);
            info.AddValue(sHorzSplitterExp, mHorizontalSplitterExpanded);
            // The enums are stored as enum values; loading reads them back with GetInt32 and
            // validates them.
            info.AddValue(sActiveView, mActiveExplorerView);
            info.AddValue(sActiveSearchType, mActiveSearchType);
            info.AddValue(sActiveFilterTab, mActiveFilterTab);
        }

        #endregion

        /// <summary>
        /// These values are also the fallbacks used by the deserializing constructor for any entry
        /// that is missing or unreadable.
        /// </summary>
        private void InitializeDefaultValues()
        {
            // Initialize member variables with default values
            mVerticalSplitterPos = 150;
            mVerticalSplitterExpanded = false;
            mHorizontalSplitterPos = 290;
            mHorizontalSplitterExpanded = false;
            mActiveExplorerView = TraceExplorerContent.PredefinedFilterView;
            mActiveSearchType = SearchType.TextSearch;
            mActiveFilterTab = 0;
        }

        /// <summary>
        /// Returns the stored integer for the name, or defaultValue when the entry is missing or
        /// cannot be converted; any other exception propagates to the caller.
        /// </summary>
        private static int TryGetInt32(SerializationInfo info, string name, int defaultValue)
        {
            int intValue = defaultValue;
            try
            {
                intValue = info.GetInt32(name);
            }
            catch (SerializationException)
            {
                // value does not exist, use default value
            }
            catch (InvalidCastException)
            {
                // value somehow corrupt, use default value
            }
            return intValue;
        }

        /// <summary>
        /// Boolean counterpart of TryGetInt32, with the same fallback rule for missing or
        /// unconvertible entries.
        /// </summary>
        private static bool TryGetBoolean(SerializationInfo info, string name, bool defaultValue)
        {
            bool boolValue = defaultValue;
            try
            {
                boolValue = info.GetBoolean(name);
            }
            catch (SerializationException)
            {
                // value does not exist, use default value
            }
            catch (InvalidCastException)
            {
                // value somehow corrupt, use default value
            }
            return boolValue;
        }
    }
}
