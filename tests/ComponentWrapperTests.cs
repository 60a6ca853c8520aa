/*
 * Exercises ComponentWrapper the way a host would: building it, advising a control holder, reading
 * its measurement-setup button, and saving and loading it with BinaryFormatter. A counting holder
 * shows when the wrapper fetches its control. StoredEntry writes hand-built key/value entries
 * under a chosen type, so loading can be fed layouts that are incomplete, hold wrong types or
 * carry unknown enum numbers. Each loaded layout is compared on all seven settings, with 150,
 * false, 290, false, PredefinedFilterView, TextSearch and tab 0 as the defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Vector.CANalyzer;
using Vector.CANalyzer.Trace;
using Xunit;

namespace TraceComponent.Tests
{
    /// <summary>
    /// The jobs that the host runs through ComponentWrapper, and the ways a stored layout can fail
    /// to load.
    /// </summary>
    public class ComponentWrapperTests
    {
        #region Host side

        /// <summary>
        /// The host's native holder: hands in a new control at each fetch and counts the fetches.
        /// </summary>
        private class TraceControlHolder : INativeTraceControlHolder
        {
            /// <summary>
            /// Counts getter calls; the caching test compares it with the expected number of
            /// fetches.
            /// </summary>
            public int mFetches;

            public Control TraceControl
            {
                get
                {
                    mFetches++;
                    // A new control on each fetch lets Same and NotSame tell a cached control from
                    // a refetched one.
                    return new Control();
                }
            }
        }

        /// <summary>
        /// A configuration entry as another version may have stored it: the given type with the
        /// given keys and values.
        /// </summary>
        [Serializable]
        private class StoredEntry : ISerializable
        {
            private Type mType;
            private Dictionary<string, object> mValues;

            public StoredEntry(Type type, Dictionary<string, object> values)
            {
                mType = type;
                mValues = values;
            }

            /// <summary>
            /// SetType makes the formatter record mType instead of StoredEntry, so loading builds
            /// an mType object from exactly these keys and values, as if another version had
            /// written them.
            /// </summary>
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                info.SetType(mType);
                foreach (KeyValuePair<string, object> value in mValues)
                {
                    info.AddValue(value.Key, value.Value);
                }
            }
        }

        private static object SaveAndLoad(object configuration)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, configuration);
                // Rewinds to the start; otherwise Deserialize would read from the end of the
                // stream and fail.
                stream.Position = 0;
                return formatter.Deserialize(stream);
            }
        }

        private static ITraceSerializableSettings LoadLayout(Dictionary<string, object> layout)
        {
            // The settings store's type is taken from a fresh wrapper's SerializableSettings, so
            // the stored entry loads as that type.
            Type storeType = new ComponentWrapper(new HostApplication()).SerializableSettings.GetType();
            Dictionary<string, object> wrapper = new Dictionary<string, object>();
            wrapper.Add("Application", new HostApplication());
            // A null layout leaves the GUIConfiguration key out entirely rather than storing an
            // empty entry.
            if (layout != null)
            {
                wrapper.Add("GUIConfiguration", new StoredEntry(storeType, layout));
            }
            return ((ComponentWrapper)SaveAndLoad(new StoredEntry(typeof(ComponentWrapper), wrapper))).SerializableSettings;
        }

        private static void AssertLayout(ITraceSerializableSettings settings, int vertical, bool verticalExpanded, int horizontal, bool horizontalExpanded, TraceExplorerContent view, SearchType search, int filterTab)
        {
            Assert.Equal(vertical, settings.VerticalSplitterPos);
            Assert.Equal(verticalExpanded, settings.VerticalSplitterExpanded);
            Assert.Equal(horizontal, settings.HorizontalSplitterPos);
            Assert.Equal(horizontalExpanded, settings.HorizontalSplitterExpanded);
            Assert.Equal(view, settings.ActiveExplorerView);
            Assert.Equal(search, settings.ActiveSearchType);
            Assert.Equal(filterTab, settings.ActiveFilterTab);
        }

        private static void AssertDefaultLayout(ITraceSerializableSettings settings)
        {
            AssertLayout(settings, 150, false, 290, false, TraceExplorerContent.PredefinedFilterView, SearchType.TextSearch, 0);
        }

        private static void ChangeLayout(ITraceSerializableSettings settings)
        {
            // Every value differs from its default, so a setting dropped on save or load shows up
            // as a mismatch.
            settings.VerticalSplitterPos = 200;
            settings.VerticalSplitterExpanded = true;
            settings.HorizontalSplitterPos = 310;
            settings.HorizontalSplitterExpanded = true;
            settings.ActiveExplorerView = TraceExplorerContent.StatisticView;
            settings.ActiveSearchType = SearchType.PatternSearch;
            settings.ActiveFilterTab = 2;
        }

        #endregion

        #region Jobs

        [Fact]
        public void NewComponentStartsWithDefaultLayout()
        {
            AssertDefaultLayout(new ComponentWrapper(new HostApplication()).SerializableSettings);
        }

        [Fact]
        public void ControlComesFromAdvisedHolderAndIsCachedUntilUnadvised()
        {
            ComponentWrapper wrapper = new ComponentWrapper(new HostApplication());
            TraceControlHolder holder = new TraceControlHolder();
            // With no holder advised, the wrapper has no control to give.
            Assert.Null(wrapper.Control);

            wrapper.AdviseTraceControlHolder(holder);
            Control first = wrapper.Control;
            Assert.NotNull(first);
            // Two reads return the same control and the holder counts one fetch, so the wrapper
            // must cache it.
            Assert.Same(first, wrapper.Control);
            Assert.Equal(1, holder.mFetches);

            // After UnadviseTraceControl, the next read fetches again, and the second fetch gives
            // a different control.
            wrapper.UnadviseTraceControl();
            Assert.NotSame(first, wrapper.Control);
            Assert.Equal(2, holder.mFetches);

            wrapper.UnadviseTraceControlHolder();
            Assert.Null(wrapper.Control);
        }

        [Fact]
        public void MeasurementSetupButtonHasTraceImagesAndNoAdditionalButtons()
        {
            ComponentWrapper wrapper = new ComponentWrapper(new HostApplication());
            Assert.Equal("view_trace_on.wmf", wrapper.OpenWindowButton.EnabledImagePath);
            Assert.Equal("view_trace_off.wmf", wrapper.OpenWindowButton.DisabledImagePath);
            Assert.Equal("view_trace_sel.wmf", wrapper.OpenWindowButton.SelectedImagePath);
            Assert.Equal(0, wrapper.NumberOfAdditionalButtons);
            // With no additional buttons, a click on index 0 only has to return without throwing.
            wrapper.AdditionalButtonClicked(0);
        }

        [Fact]
        public void SaveWritesApplicationAndTheLayoutTheNativeSideSet()
        {
            HostApplication app = new HostApplication();
            ComponentWrapper wrapper = new ComponentWrapper(app);
            ChangeLayout(wrapper.SerializableSettings);
            // GetObjectData is called directly so the saved keys can be read; Application must be
            // the very instance passed in.
            SerializationInfo info = new SerializationInfo(typeof(ComponentWrapper), new FormatterConverter());
            wrapper.GetObjectData(info, new StreamingContext());
            Assert.Same(app, info.GetValue("Application", typeof(IApplication)));

            // GUIConfiguration holds an ISerializable of its own, whose seven members store the
            // enums as their int values.
            ISerializable store = (ISerializable)info.GetValue("GUIConfiguration", typeof(ISerializable));
            SerializationInfo layout = new SerializationInfo(store.GetType(), new FormatterConverter());
            store.GetObjectData(layout, new StreamingContext());
            Assert.Equal(7, layout.MemberCount);
            Assert.Equal(200, layout.GetInt32("VerticalSplitterPos"));
            Assert.True(layout.GetBoolean("VerticalSplitterExpanded"));
            Assert.Equal(310, layout.GetInt32("HorizontalSplitterPos"));
            Assert.True(layout.GetBoolean("HorizontalSplitterExpanded"));
            Assert.Equal((int)TraceExplorerContent.StatisticView, layout.GetInt32("ActiveExplorerView"));
            Assert.Equal((int)SearchType.PatternSearch, layout.GetInt32("ActiveSearchType"));
            Assert.Equal(2, layout.GetInt32("ActiveFilterTab"));
        }

        [Fact]
        public void LoadRestoresApplicationAndSavedLayout()
        {
            ComponentWrapper wrapper = new ComponentWrapper(new HostApplication());
            ChangeLayout(wrapper.SerializableSettings);
            // A full round trip through BinaryFormatter must bring back every changed setting.
            ComponentWrapper loaded = (ComponentWrapper)SaveAndLoad(wrapper);

            AssertLayout(loaded.SerializableSettings, 200, true, 310, true, TraceExplorerContent.StatisticView, SearchType.PatternSearch, 2);

            SerializationInfo info = new SerializationInfo(typeof(ComponentWrapper), new FormatterConverter());
            loaded.GetObjectData(info, new StreamingContext());
            // The application comes back as a deserialized HostApplication, so only its type is
            // checked, not its identity.
            Assert.IsType<HostApplication>(info.GetValue("Application", typeof(IApplication)));
        }

        #endregion

        #region Loading a damaged or older layout

        [Fact]
        public void LoadWithoutGuiConfigurationGivesDefaultLayout()
        {
            AssertDefaultLayout(LoadLayout(null));
        }

        [Fact]
        public void LoadKeepsDefaultsForMissingOrUnconvertibleValues()
        {
            Dictionary<string, object> layout = new Dictionary<string, object>();
            // DateTime values convert to none of int, bool or the enums, and
            // HorizontalSplitterExpanded, ActiveSearchType and ActiveFilterTab are missing; only
            // HorizontalSplitterPos is expected to become 310, while the rest keep their defaults.
            layout.Add("VerticalSplitterPos", new DateTime(2020, 1, 1));
            layout.Add("VerticalSplitterExpanded", new DateTime(2020, 1, 1));
            layout.Add("HorizontalSplitterPos", 310);
            layout.Add("ActiveExplorerView", new DateTime(2020, 1, 1));
            AssertLayout(LoadLayout(layout), 150, false, 310, false, TraceExplorerContent.PredefinedFilterView, SearchType.TextSearch, 0);
        }

        [Fact]
        public void LoadKeepsDefaultForUnknownEnumNumbersAndPassesFilterTabThrough()
        {
            Dictionary<string, object> layout = new Dictionary<string, object>();
            // The test expects 99 and 42 to fall back to the enum defaults, while filter tab 17 is
            // kept as stored.
            layout.Add("ActiveExplorerView", 99);
            layout.Add("ActiveSearchType", 42);
            layout.Add("ActiveFilterTab", 17);
            AssertLayout(LoadLayout(layout), 150, false, 290, false, TraceExplorerContent.PredefinedFilterView, SearchType.TextSearch, 17);
        }

        #endregion
    }
}
