/*
 * Holds weighing-scale connection settings as plain strings with defaults: device name, port, baud
 * rate, unit, read command, frame start and end markers, an initialisation DLL name and weighing
 * options. Each setter stores the value and then calls RaisePropertyChanged with its property
 * name. No setter validates or converts its value, and no property depends on another, so they can
 * be assigned in any order.
 */

namespace Models.SetModels
{
    /// <summary>
    /// Only GetWeightStabilizeMode and AutoWeightTip are virtual; the other properties cannot be
    /// overridden by a subclass.
    /// </summary>
    public class DigitalScaleParamDto : NotificationObject
    {
		public string ElecName { 
		    get => _elecName;
		    set
                {
                    _elecName = value;
                    RaisePropertyChanged(nameof(ElecName));
                }
		}
		/// <summary>
		/// Port and baud are kept as text, for example "COM2" and "2400". A caller that opens the
		/// port has to convert the baud itself and deal with non-numeric input.
		/// </summary>
		public string ElecPort { 
		    get => _elecPort;
		    set
                {
                    _elecPort = value;
                    RaisePropertyChanged(nameof(ElecPort));
                }
		}
		public string ElecBaud { 
		    get => _elecBaud;
		    set
                {
                    _elecBaud = value;
                    RaisePropertyChanged(nameof(ElecBaud));
                }
		}
		public string WeightUnit { 
		    get => _weightUnit;
		    set
                {
                    _weightUnit = value;
                    RaisePropertyChanged(nameof(WeightUnit));
                }
		}
		public string WeightAuto { 
		    get => _weightAuto;
		    set
                {
                    _weightAuto = value;
                    RaisePropertyChanged(nameof(WeightAuto));
                }
		}
		public string WeightAdd { 
		    get => _weightAdd;
		    set
                {
                    _weightAdd = value;
                    RaisePropertyChanged(nameof(WeightAdd));
                }
		}
		public string ElecGetCmd { 
		    get => _elecGetCmd;
		    set
                {
                    _elecGetCmd = value;
                    RaisePropertyChanged(nameof(ElecGetCmd));
                }
		}
		public string PortType { 
		    get => _portType;
		    set
                {
                    _portType = value;
                    RaisePropertyChanged(nameof(PortType));
                }
		}
		public string ElecComLog { 
		    get => _elecComLog;
		    set
                {
                    _elecComLog = value;
                    RaisePropertyChanged(nameof(ElecComLog));
                }
		}
		/// <summary>
		/// The property is spelled ElecInitDLL while its field is _elecInitDll, and bindings must
		/// use the property spelling.
		/// </summary>
		public string ElecInitDLL { 
		    get => _elecInitDll;
		    set
                {
                    _elecInitDll = value;
                    RaisePropertyChanged(nameof(ElecInitDLL));
                }
		}
		public virtual string GetWeightStabilizeMode { 
		    get => _getWeightStabilizeMode;
		    set
                {
                    _getWeightStabilizeMode = value;
                    RaisePropertyChanged(nameof(GetWeightStabilizeMode));
                }
		}
		public string ElecStartFlag { 
		    get => _elecStartFlag;
		    set
                {
                    _elecStartFlag = value;
                    RaisePropertyChanged(nameof(ElecStartFlag));
                }
		}
		public string ElecEndFlag { 
		    get => _elecEndFlag;
		    set
                {
                    _elecEndFlag = value;
                    RaisePropertyChanged(nameof(ElecEndFlag));
                }
		}
		public virtual string AutoWeightTip { 
		    get => _autoWeightTip;
		    set
                {
                    _autoWeightTip = value;
                    RaisePropertyChanged(nameof(AutoWeightTip));
                }
		}
		/// <summary>
		/// Defaults are written straight into the fields, so no change notification is raised for
		/// them at construction.
		/// </summary>
		private string _elecName = "天宇秤";
		private string _elecPort = "COM2";
		private string _elecBaud = "2400";
		private string _weightUnit = "kg";
		private string _weightAuto = "1";
		/// <summary>
		/// Defaults to "0.00" as text. No rounding or number format is enforced when it is
		/// reassigned.
		/// </summary>
		private string _weightAdd = "0.00";
		private string _elecGetCmd = "";
		private string _portType = "0";
		private string _elecComLog = "0";
		private string _elecInitDll = "NewDll.dll";
		private string _getWeightStabilizeMode = "1";
		private string _elecStartFlag = "";
		private string _elecEndFlag = "";
		private string _autoWeightTip = "2";
	}
}
