/*
 * Holds one channel's latest value, text, availability and unit information, and pushes changes to
 * its attached observers. OnChannelChanged stores a new reading, which may come from a non-GUI
 * thread, replacing null with the "(null)" sentinel string. It then updates the shared magnetic
 * variation if this is the "Mag.Variation" channel, and calls Notify. Notify hands
 * NotifyGuiObservers to SingletonApplicationContext.Invoke, so each observer's DoUpdate runs
 * there. Unit info comes from NauticalFormatProvider by measurement type, and is looked up at
 * construction, after deserialization and in OnUnitFormattingChanged.
 */
using System;
using System.Collections;

using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.Geo;

using Torrimex.Toolkit.LanguageTranslation;
using System.Collections.Generic;

namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// ClientChannel holds the information that a GUI needs to display
	/// </summary>
    [Serializable]
	public class ClientChannel : IClientChannel, IChannelObserver, IClientChannelMultyInstance, IComparable<ClientChannel>
	{
        #region Attributes
        private string _ChannelID;
		private string _ChannelName;
		private object _CurrentValue;
		private bool _IsAvailable;
		private string _MeasurementType;
		private string _TextValue;
		private string _UserChannelGroup;
        private bool _HasMultyInstances = false;
        private byte _InstanceID = 0;

        /// <summary>
        /// Not serialized: HandleOnDeserialized creates a fresh empty list, so attached observers
        /// do not survive a serialization round trip.
        /// </summary>
        [NonSerialized]
		private ArrayList _Observers;
        /// <summary>
        /// Not serialized either; it is rebuilt from _MeasurementType after deserialization.
        /// </summary>
        [NonSerialized]
        private IUnitConversionInformation _ChannelUnitInfo;
        
		private string _DisplayTitle;

        /// <summary>
        /// Stays Guid.Empty until a caller assigns it through the ID setter.
        /// </summary>
        private Guid _ID = Guid.Empty;
        #endregion



        #region Serialization methods

        [System.Runtime.Serialization.OnSerializing]
        internal void HandleOnSerializing(System.Runtime.Serialization.StreamingContext context)
        {
            
        }

        /// <summary>
        /// Non-serialized fields come back null. The provider is initialized before the unit
        /// lookup, and the observer list is recreated so that Attach, Detach and Notify work on the
        /// restored object.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        internal void HandleOnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            NauticalFormatProvider.Instance.Initialize();
            _ChannelUnitInfo = NauticalFormatProvider.Instance.GetUnitInfo(_MeasurementType);
            _Observers = new ArrayList();
        }

        #endregion

        #region Properties
        public string ChannelID
		{
			get
			{
				return _ChannelID;
			}
		}
		public string ChannelName
		{
			get
			{
				return _ChannelName;
			}
		}
		public object CurrentValue
		{
			get
			{
				return _CurrentValue;
			}
		}
		public bool IsAvailable
		{
			get
			{
				return _IsAvailable;
			}
		}
		public string MeasurementType
		{
			get
			{
				return _MeasurementType;
			}
		}
		public string TextValue
		{
			get
			{
				return _TextValue;
			}
		}
		/// <summary>
		/// Produces "ID value `text`" on one line: a null value shows as "[null]" and newlines are
		/// escaped to a literal \n. Any exception, for example from the value's ToString, yields
		/// "error".
		/// </summary>
		public string ToDebugInfo()
        {
            try
            {
                object o = CurrentValue;
                string current = o == null ? "[null]" : o.ToString();
                string info = string.Format("{0} {1} `{2}`", ChannelID, current, TextValue);
                return info.Replace("\n", "\\n");
            }
            catch
            {
                return "error";
            }
		}

		/// <summary>
		/// The setter replaces the list that Attach, Detach and Notify use; a null list makes those
		/// calls throw.
		/// </summary>
		public ArrayList Observers
		{
			get	{return _Observers;}
			set {_Observers = value;}
		}

        public string UserChannelGroup
		{
			get { return _UserChannelGroup;}
		}

        public IUnitConversionInformation ChannelUnitInfo
        {
            get { return _ChannelUnitInfo; }
        }

        /// <summary>
        /// For titles containing "TDs", the current value must be a TDPair, and its GRI is
        /// appended, e.g. title "TDs" with GRI 7980 gives "TDs 7980". The "(null)" sentinel gives
        /// an empty title, and any other value type makes the cast throw InvalidCastException.
        /// </summary>
        public virtual string DisplayTitle
        {
            get
            {
                string title = _DisplayTitle ?? string.Empty;
                if (title.Contains("TDs"))
                {
                    if ("(null)".Equals(_CurrentValue))
                    {
                        return string.Empty;
                    }
                    return string.Format("{0} {1}", title, ((TDPair)_CurrentValue).GRI);
                }
                return title;
            }
        }
        #endregion

        #region Switch/nav methods
        private static readonly string _Calc = LT.Get("Calc");
        private static readonly string _Gps = LT.Get("GPS");

        #endregion




        #region Construction

        /// <summary>
        /// Single-instance form: delegates with hasMultyInstances false and instance ID 0.
        /// </summary>
        public ClientChannel(string channelID, string channelName, object currentValue, bool isAvailable, string measurementType, string textValue, string userChannelGroup, string displayTitle)
            : this(channelID, channelName, currentValue, isAvailable, measurementType, textValue, userChannelGroup, displayTitle, false, 0)
        {
        }

        /// <summary>
        /// The display title is passed through LT.GetOptional before storing. CheckMagVar runs
        /// last, so a "Mag.Variation" channel created with a value sets the provider's variation at
        /// once.
        /// </summary>
        public ClientChannel(string channelID, string channelName, object currentValue, bool isAvailable, string measurementType, string textValue, string userChannelGroup, string displayTitle, bool hasMultyInstances, byte instanceID)
		{
            _Observers = new ArrayList();
            _HasMultyInstances = hasMultyInstances;
            _InstanceID = instanceID;

			_ChannelID = channelID;
			_ChannelName = channelName;
            _DisplayTitle = LT.GetOptional(displayTitle);

            // The "(null)" sentinel is what DisplayTitle and CheckMagVar test for instead of null.
            if (currentValue == null)
            {
                _CurrentValue = "(null)";
            }
            else
            {
    			_CurrentValue = currentValue;
            }
			_IsAvailable = isAvailable;
			_MeasurementType = measurementType;
			_TextValue = textValue;
			_UserChannelGroup = userChannelGroup;

            _ChannelUnitInfo = NauticalFormatProvider.Instance.GetUnitInfo(_MeasurementType);
            CheckMagVar();
        }
        #endregion // Construction

        #region Task methods

        #region IChannelObserver Members

        /// <summary>
        /// Called by the communications thread (which might not be the GUI thread)
        /// </summary>
        /// <param name="channelID"></param>
        /// <param name="currentValue"></param>
        /// <param name="textValue"></param>
        /// <param name="isAvailable"></param>
        public void OnChannelChanged(string channelID, object currentValue, string textValue, bool isAvailable)
		{
            // Uses the same null sentinel as the constructor. These fields are written on the
            // calling thread without a lock and read later by observers on the invoked thread.
            _CurrentValue = currentValue ?? "(null)";
			_TextValue = textValue;
			_IsAvailable = isAvailable;

            // Running before Notify means the provider already holds the new variation when any
            // observer is updated.
            CheckMagVar();

            Notify();
		}

        /// <summary>
        /// Acts only when the channel is available and its ID is exactly "Mag.Variation". The
        /// value's string form is parsed as a double in the current culture, e.g. 3.5 or "3.5" sets
        /// MagneticVariation to 3.5. The sentinel or unparseable text leaves the previous variation
        /// in place.
        /// </summary>
        private void CheckMagVar()
        {
            if (_IsAvailable)
            {
                if (_ChannelID == "Mag.Variation")
                {
                    if ("(null)".Equals(_CurrentValue))
                    {
                        return;
                    }

                    double dMagVariation;
                    if ((_CurrentValue != null) && double.TryParse(Convert.ToString(_CurrentValue), out dMagVariation))
                    {
                        NauticalFormatProvider.Instance.MagneticVariation = dMagVariation;
                    }
                }                    
            } 
        }

        /// <summary>
        /// Re-reads unit info for the same measurement type, then notifies observers so they can
        /// pick it up.
        /// </summary>
        public void OnUnitFormattingChanged()
        {
            _ChannelUnitInfo = NauticalFormatProvider.Instance.GetUnitInfo(_MeasurementType);
            Notify();
        }

        public Guid ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

		#endregion


		#region IClientChannelSubject Members

		/// <summary>
		/// Duplicates are ignored, but Notify always runs, so a newly attached observer gets the
		/// current value at once. All other attached observers are updated again as well.
		/// </summary>
		public void Attach(IClientChannelObserver observer)
		{
			if(!_Observers.Contains(observer))
				_Observers.Add(observer);
			Notify();
		}

		/// <summary>
		/// Detaching an observer that is not attached does nothing.
		/// </summary>
		public void Detach(IClientChannelObserver observer)
		{
			if(_Observers.Contains(observer))
				_Observers.Remove(observer);
		}

        private delegate void NotifyDelegate();

		/// <summary>
		/// With no observers, nothing is invoked. Otherwise the NotifyDelegate wrapper lets
		/// NotifyGuiObservers run through SingletonApplicationContext.Invoke.
		/// </summary>
		public void Notify()
		{
			if(_Observers.Count>0)
            {
                Common.SingletonApplicationContext.Invoke(new NotifyDelegate(NotifyGuiObservers));
			}
		}

        /// <summary>
        /// Enumerates the live list, so an observer must not Attach or Detach on this channel
        /// inside DoUpdate: changing an ArrayList during foreach makes the enumerator throw.
        /// </summary>
        public void NotifyGuiObservers()
        {
            if (_Observers.Count > 0)
            {
                foreach (IClientChannelObserver observer in _Observers)
                {
                    observer.DoUpdate(this);
                }
            }
        }

		#endregion
		#endregion

		/// <summary>
		/// Unavailable gives e.g. "D1 n/a". Otherwise, type "Depth", ID "D1", name "Depth" and
		/// value 12 give "Depth(D1 \"Depth\" = 12 " followed by ChannelUnitInfo.CurrentUnit and
		/// ")", which needs ChannelUnitInfo to be non-null.
		/// </summary>
		public override string ToString()
		{
			if ( ! _IsAvailable )
				return _ChannelID + " n/a";
			return string.Format("{0}({1} \"{2}\" = {3} {4})",
				_MeasurementType, _ChannelID, _ChannelName, _CurrentValue, _ChannelUnitInfo.CurrentUnit
				);
		}

        #region IClientChannelMultyInstance Members

        public bool HasMultyInstances
        {
            get { return _HasMultyInstances; }
        }

        public byte InstanceID
        {
            get { return _InstanceID; }
        }

        #endregion

        #region IComparable<ClientChannel> Members

        /// <summary>
        /// Default order is by ChannelID using culture-sensitive string.Compare. A null other sorts
        /// before this channel.
        /// </summary>
        public int CompareTo(ClientChannel other)
        {
            if (this == null && other == null)
            {
                return 0;
            }

            if (this == null)
            {
                return -1;
            }

            if (other == null)
            {
                return 1;
            }

            // Default sort order is by channelID.
            return string.Compare(this._ChannelID, other.ChannelID);
        }

        // Sorters ...
        public static IComparer<ClientChannel> GroupSorter { get { return new GroupComparer(); } }
        /// <summary>
        /// Each access returns a new comparer. All comparers place a null channel before any
        /// non-null one.
        /// </summary>
        public static IComparer<ClientChannel> InstanceSorter { get { return new InstanceComparer(); } }
        public static IComparer<ClientChannel> NameSorter { get { return new NameComparer(); } }
        public static IComparer<ClientChannel> IDSorter { get { return new IDComparer(); } }

        /// <summary>
        /// Orders by UserChannelGroup with culture-sensitive string.Compare, where a null group
        /// sorts before any string.
        /// </summary>
        private class GroupComparer : IComparer<ClientChannel>
        {
            public int Compare(ClientChannel x, ClientChannel other)
            {
                if (x == null && other == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (other == null)
                {
                    return 1;
                }

                return string.Compare(x.UserChannelGroup, other.UserChannelGroup);
            }
        }

        /// <summary>
        /// Compares the byte InstanceID numerically, e.g. instance 2 against 10 gives -1.
        /// </summary>
        private class InstanceComparer : IComparer<ClientChannel>
        {
            public int Compare(ClientChannel x, ClientChannel other)
            {
                if (x == null && other == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (other == null)
                {
                    return 1;
                }

                if (x.InstanceID.Equals(other.InstanceID))
                {
                    return 0;
                }

                return x.InstanceID < other.InstanceID ? -1 : 1;
            }
        }

        private class NameComparer : IComparer<ClientChannel>
        {
            public int Compare(ClientChannel x, ClientChannel other)
            {
                if (x == null && other == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (other == null)
                {
                    return 1;
                }

                return string.Compare(x._ChannelName, other.ChannelName);
            }
        }

        private class IDComparer : IComparer<ClientChannel>
        {
            public int Compare(ClientChannel x, ClientChannel other)
            {
                if (x == null && other == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (other == null)
                {
                    return 1;
                }

                return string.Compare(x.ChannelID, other.ChannelID);
            }
        }

        #endregion
    }
}
