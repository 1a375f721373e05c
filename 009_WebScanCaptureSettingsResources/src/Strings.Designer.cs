namespace WebScanCapture_Settings.Resources {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Strings {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Strings() {
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WebScanCapture_Settings.Resources.Strings", typeof(Strings).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		internal static string accessEx1 {
			get {
				return ResourceManager.GetString("accessEx1", resourceCulture);
			}
		}
		
		internal static string accessEx2 {
			get {
				return ResourceManager.GetString("accessEx2", resourceCulture);
			}
		}
		
		internal static string accessEx3 {
			get {
				return ResourceManager.GetString("accessEx3", resourceCulture);
			}
		}
		
		internal static string accessEx4 {
			get {
				return ResourceManager.GetString("accessEx4", resourceCulture);
			}
		}
		
		internal static string addDomainButton {
			get {
				return ResourceManager.GetString("addDomainButton", resourceCulture);
			}
		}
		
		internal static string addDomainClickEx {
			get {
				return ResourceManager.GetString("addDomainClickEx", resourceCulture);
			}
		}
		
		internal static string addDomainEp1 {
			get {
				return ResourceManager.GetString("addDomainEp1", resourceCulture);
			}
		}
		
		internal static string burroughsEndorseIniLabel {
			get {
				return ResourceManager.GetString("burroughsEndorseIniLabel", resourceCulture);
			}
		}
		
		internal static string burroughsImageIniLabel {
			get {
				return ResourceManager.GetString("burroughsImageIniLabel", resourceCulture);
			}
		}
		
		internal static string burroughsReaderIniLabel {
			get {
				return ResourceManager.GetString("burroughsReaderIniLabel", resourceCulture);
			}
		}
		
		internal static string burroughsSettingsGroupBox {
			get {
				return ResourceManager.GetString("burroughsSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string burroughsTrkBaseConfigLabel {
			get {
				return ResourceManager.GetString("burroughsTrkBaseConfigLabel", resourceCulture);
			}
		}
		
		internal static string burroughsTrkBaseWriteLabel {
			get {
				return ResourceManager.GetString("burroughsTrkBaseWriteLabel", resourceCulture);
			}
		}
		
		internal static string cancelBurroughsButton {
			get {
				return ResourceManager.GetString("cancelBurroughsButton", resourceCulture);
			}
		}
		
		internal static string cancelCanonButton {
			get {
				return ResourceManager.GetString("cancelCanonButton", resourceCulture);
			}
		}
		
		internal static string cancelCanonEx {
			get {
				return ResourceManager.GetString("cancelCanonEx", resourceCulture);
			}
		}
		
		internal static string cancelDccButton {
			get {
				return ResourceManager.GetString("cancelDccButton", resourceCulture);
			}
		}
		
		internal static string cancelDccEx {
			get {
				return ResourceManager.GetString("cancelDccEx", resourceCulture);
			}
		}
		
		internal static string cancelEpsonButton {
			get {
				return ResourceManager.GetString("cancelEpsonButton", resourceCulture);
			}
		}
		
		internal static string cancelEpsonEx {
			get {
				return ResourceManager.GetString("cancelEpsonEx", resourceCulture);
			}
		}
		
		internal static string cancelOriginEx {
			get {
				return ResourceManager.GetString("cancelOriginEx", resourceCulture);
			}
		}
		
		internal static string cancelPaniniButton {
			get {
				return ResourceManager.GetString("cancelPaniniButton", resourceCulture);
			}
		}
		
		internal static string cancelPaniniEx {
			get {
				return ResourceManager.GetString("cancelPaniniEx", resourceCulture);
			}
		}
		
		internal static string cancelRdmButton {
			get {
				return ResourceManager.GetString("cancelRdmButton", resourceCulture);
			}
		}
		
		internal static string cancelRdmEx {
			get {
				return ResourceManager.GetString("cancelRdmEx", resourceCulture);
			}
		}
		
		internal static string cancelSmartSourceEx {
			get {
				return ResourceManager.GetString("cancelSmartSourceEx", resourceCulture);
			}
		}
		
		internal static string cancelUpEx {
			get {
				return ResourceManager.GetString("cancelUpEx", resourceCulture);
			}
		}
		
		internal static string canonDfCheckBox {
			get {
				return ResourceManager.GetString("canonDfCheckBox", resourceCulture);
			}
		}
		
		internal static string canonSettingsGroupBox {
			get {
				return ResourceManager.GetString("canonSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string chkUpdateCheckBox {
			get {
				return ResourceManager.GetString("chkUpdateCheckBox", resourceCulture);
			}
		}

		internal static string dccConfigBrowseClickEx {
			get {
				return ResourceManager.GetString("dccConfigBrowseClickEx", resourceCulture);
			}
		}
		
		internal static string dccConfigDirLabel {
			get {
				return ResourceManager.GetString("dccConfigDirLabel", resourceCulture);
			}
		}
		
		internal static string dccPrintEnableCheckBox {
			get {
				return ResourceManager.GetString("dccPrintEnableCheckBox", resourceCulture);
			}
		}
		
		internal static string dccSettingsGroupBox {
			get {
				return ResourceManager.GetString("dccSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string epsonDfCheckBox {
			get {
				return ResourceManager.GetString("epsonDfCheckBox", resourceCulture);
			}
		}
		
		internal static string epsonSettingsGroupBox {
			get {
				return ResourceManager.GetString("epsonSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string formName {
			get {
				return ResourceManager.GetString("formName", resourceCulture);
			}
		}
		
		internal static string infoTextLabel {
			get {
				return ResourceManager.GetString("infoTextLabel", resourceCulture);
			}
		}
		
		internal static string lastUpdateCheckLabel1 {
			get {
				return ResourceManager.GetString("lastUpdateCheckLabel1", resourceCulture);
			}
		}
		
		internal static string lastUpdateCheckLabel2 {
			get {
				return ResourceManager.GetString("lastUpdateCheckLabel2", resourceCulture);
			}
		}
		
		internal static string lastUpdateCheckStatusLabel {
			get {
				return ResourceManager.GetString("lastUpdateCheckStatusLabel", resourceCulture);
			}
		}
		
		internal static string LoadEventEx {
			get {
				return ResourceManager.GetString("LoadEventEx", resourceCulture);
			}
		}
		
		internal static string openCloseButton1 {
			get {
				return ResourceManager.GetString("openCloseButton1", resourceCulture);
			}
		}
		
		internal static string openCloseButton2 {
			get {
				return ResourceManager.GetString("openCloseButton2", resourceCulture);
			}
		}
		
		internal static string openCloseButton3 {
			get {
				return ResourceManager.GetString("openCloseButton3", resourceCulture);
			}
		}
		
		internal static string originDomainCancelButton {
			get {
				return ResourceManager.GetString("originDomainCancelButton", resourceCulture);
			}
		}
		
		internal static string originDomainEp1 {
			get {
				return ResourceManager.GetString("originDomainEp1", resourceCulture);
			}
		}
		
		internal static string originDomainSettingsGroupBox {
			get {
				return ResourceManager.GetString("originDomainSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string originDomainUpdateButton {
			get {
				return ResourceManager.GetString("originDomainUpdateButton", resourceCulture);
			}
		}
		
		internal static string paniniLabel1 {
			get {
				return ResourceManager.GetString("paniniLabel1", resourceCulture);
			}
		}
		
		internal static string paniniLabel2 {
			get {
				return ResourceManager.GetString("paniniLabel2", resourceCulture);
			}
		}
		
		internal static string paniniLabel3 {
			get {
				return ResourceManager.GetString("paniniLabel3", resourceCulture);
			}
		}
		
		internal static string paniniLabel4 {
			get {
				return ResourceManager.GetString("paniniLabel4", resourceCulture);
			}
		}
		
		internal static string paniniLabel5 {
			get {
				return ResourceManager.GetString("paniniLabel5", resourceCulture);
			}
		}
		
		internal static string paniniLabel6 {
			get {
				return ResourceManager.GetString("paniniLabel6", resourceCulture);
			}
		}
		
		internal static string paniniLabel7 {
			get {
				return ResourceManager.GetString("paniniLabel7", resourceCulture);
			}
		}
		
		internal static string paniniLabel8 {
			get {
				return ResourceManager.GetString("paniniLabel8", resourceCulture);
			}
		}
		
		internal static string paniniLabel9 {
			get {
				return ResourceManager.GetString("paniniLabel9", resourceCulture);
			}
		}
		
		internal static string paniniSettingsGroupBox {
			get {
				return ResourceManager.GetString("paniniSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string rdmDfCheckBox {
			get {
				return ResourceManager.GetString("rdmDfCheckBox", resourceCulture);
			}
		}
		
		internal static string rdmDfSenseLabel {
			get {
				return ResourceManager.GetString("rdmDfSenseLabel", resourceCulture);
			}
		}
		
		internal static string rdmSettingsGroupBox {
			get {
				return ResourceManager.GetString("rdmSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string remoteDomainLabel {
			get {
				return ResourceManager.GetString("remoteDomainLabel", resourceCulture);
			}
		}
		
		internal static string removeDomainClickEx {
			get {
				return ResourceManager.GetString("removeDomainClickEx", resourceCulture);
			}
		}
		
		internal static string removeDomainEp1 {
			get {
				return ResourceManager.GetString("removeDomainEp1", resourceCulture);
			}
		}
		
		internal static string removeSelectedButton {
			get {
				return ResourceManager.GetString("removeSelectedButton", resourceCulture);
			}
		}
		
		internal static string restart1 {
			get {
				return ResourceManager.GetString("restart1", resourceCulture);
			}
		}
		
		internal static string restart2 {
			get {
				return ResourceManager.GetString("restart2", resourceCulture);
			}
		}
		
		internal static string setDefaultButton {
			get {
				return ResourceManager.GetString("setDefaultButton", resourceCulture);
			}
		}
		
		internal static string settingCbIndexChangedEx {
			get {
				return ResourceManager.GetString("settingCbIndexChangedEx", resourceCulture);
			}
		}
		
		internal static string settingComboBox1 {
			get {
				return ResourceManager.GetString("settingComboBox1", resourceCulture);
			}
		}
		
		internal static string settingComboBox10 {
			get {
				return ResourceManager.GetString("settingComboBox10", resourceCulture);
			}
		}
		
		internal static string settingComboBox2 {
			get {
				return ResourceManager.GetString("settingComboBox2", resourceCulture);
			}
		}
		
		internal static string settingComboBox3 {
			get {
				return ResourceManager.GetString("settingComboBox3", resourceCulture);
			}
		}
		
		internal static string settingComboBox4 {
			get {
				return ResourceManager.GetString("settingComboBox4", resourceCulture);
			}
		}
		
		internal static string settingComboBox5 {
			get {
				return ResourceManager.GetString("settingComboBox5", resourceCulture);
			}
		}
		
		internal static string settingComboBox6 {
			get {
				return ResourceManager.GetString("settingComboBox6", resourceCulture);
			}
		}
		
		internal static string settingComboBox7 {
			get {
				return ResourceManager.GetString("settingComboBox7", resourceCulture);
			}
		}
		
		internal static string settingComboBox8 {
			get {
				return ResourceManager.GetString("settingComboBox8", resourceCulture);
			}
		}
		
		internal static string settingComboBox9 {
			get {
				return ResourceManager.GetString("settingComboBox9", resourceCulture);
			}
		}
		
		internal static string settingsButton {
			get {
				return ResourceManager.GetString("settingsButton", resourceCulture);
			}
		}
		
		internal static string settingTypeLabel {
			get {
				return ResourceManager.GetString("settingTypeLabel", resourceCulture);
			}
		}
		
		internal static string setTwain1 {
			get {
				return ResourceManager.GetString("setTwain1", resourceCulture);
			}
		}
		
		internal static string smartSourceBcBrowseClickEx {
			get {
				return ResourceManager.GetString("smartSourceBcBrowseClickEx", resourceCulture);
			}
		}
		
		internal static string smartSourceBwBrowseClickEx {
			get {
				return ResourceManager.GetString("smartSourceBwBrowseClickEx", resourceCulture);
			}
		}
		
		internal static string smartSourceEndorseBrowseClickEx {
			get {
				return ResourceManager.GetString("smartSourceEndorseBrowseClickEx", resourceCulture);
			}
		}
		
		internal static string smartSourceImageBrowseClickEx {
			get {
				return ResourceManager.GetString("smartSourceImageBrowseClickEx", resourceCulture);
			}
		}
		
		internal static string smartSourceReaderBrowseClickEx {
			get {
				return ResourceManager.GetString("smartSourceReaderBrowseClickEx", resourceCulture);
			}
		}
		
		internal static string twainDefault1 {
			get {
				return ResourceManager.GetString("twainDefault1", resourceCulture);
			}
		}
		
		internal static string twainDevicesLabel {
			get {
				return ResourceManager.GetString("twainDevicesLabel", resourceCulture);
			}
		}
		
		internal static string twainSettingsGroupBox {
			get {
				return ResourceManager.GetString("twainSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string upCancelButton {
			get {
				return ResourceManager.GetString("upCancelButton", resourceCulture);
			}
		}
		
		internal static string updateBurroughsButton {
			get {
				return ResourceManager.GetString("updateBurroughsButton", resourceCulture);
			}
		}
		
		internal static string updateCanon1 {
			get {
				return ResourceManager.GetString("updateCanon1", resourceCulture);
			}
		}
		
		internal static string updateCanonButton {
			get {
				return ResourceManager.GetString("updateCanonButton", resourceCulture);
			}
		}
		
		internal static string updateCanonClickEx {
			get {
				return ResourceManager.GetString("updateCanonClickEx", resourceCulture);
			}
		}
		
		internal static string updateDcc1 {
			get {
				return ResourceManager.GetString("updateDcc1", resourceCulture);
			}
		}
		
		internal static string updateDccButton {
			get {
				return ResourceManager.GetString("updateDccButton", resourceCulture);
			}
		}
		
		internal static string updateDccClickEx {
			get {
				return ResourceManager.GetString("updateDccClickEx", resourceCulture);
			}
		}
		
		internal static string updateEpson1 {
			get {
				return ResourceManager.GetString("updateEpson1", resourceCulture);
			}
		}
		
		internal static string updateEpsonButton {
			get {
				return ResourceManager.GetString("updateEpsonButton", resourceCulture);
			}
		}
		
		internal static string updateEpsonClickEx {
			get {
				return ResourceManager.GetString("updateEpsonClickEx", resourceCulture);
			}
		}
		
		internal static string updateOriginClickEx {
			get {
				return ResourceManager.GetString("updateOriginClickEx", resourceCulture);
			}
		}
		
		internal static string updatePanini1 {
			get {
				return ResourceManager.GetString("updatePanini1", resourceCulture);
			}
		}
		
		internal static string updatePaniniButton {
			get {
				return ResourceManager.GetString("updatePaniniButton", resourceCulture);
			}
		}
		
		internal static string updatePaniniClickEx {
			get {
				return ResourceManager.GetString("updatePaniniClickEx", resourceCulture);
			}
		}

		internal static string updateRdm1 {
			get {
				return ResourceManager.GetString("updateRdm1", resourceCulture);
			}
		}
		
		internal static string updateRdmButton {
			get {
				return ResourceManager.GetString("updateRdmButton", resourceCulture);
			}
		}
		
		internal static string updateRdmClickEx {
			get {
				return ResourceManager.GetString("updateRdmClickEx", resourceCulture);
			}
		}
		
		internal static string updaterSettingsGroupBox {
			get {
				return ResourceManager.GetString("updaterSettingsGroupBox", resourceCulture);
			}
		}
		
		internal static string updateSmartSource1 {
			get {
				return ResourceManager.GetString("updateSmartSource1", resourceCulture);
			}
		}
		
		internal static string updateSmartSourceClickEx {
			get {
				return ResourceManager.GetString("updateSmartSourceClickEx", resourceCulture);
			}
		}
		
		internal static string updateUpClickEx {
			get {
				return ResourceManager.GetString("updateUpClickEx", resourceCulture);
			}
		}
		
		internal static string updateUrlLabel {
			get {
				return ResourceManager.GetString("updateUrlLabel", resourceCulture);
			}
		}
		
		internal static string upUpdateButton {
			get {
				return ResourceManager.GetString("upUpdateButton", resourceCulture);
			}
		}
		
		internal static string validPanini1 {
			get {
				return ResourceManager.GetString("validPanini1", resourceCulture);
			}
		}
		
		internal static string validPanini2 {
			get {
				return ResourceManager.GetString("validPanini2", resourceCulture);
			}
		}
		
		internal static string validPanini3 {
			get {
				return ResourceManager.GetString("validPanini3", resourceCulture);
			}
		}
		
		internal static string validPanini4 {
			get {
				return ResourceManager.GetString("validPanini4", resourceCulture);
			}
		}
		
		internal static string validPanini5 {
			get {
				return ResourceManager.GetString("validPanini5", resourceCulture);
			}
		}
		
		internal static string validPanini6 {
			get {
				return ResourceManager.GetString("validPanini6", resourceCulture);
			}
		}
		
		internal static string validPanini7 {
			get {
				return ResourceManager.GetString("validPanini7", resourceCulture);
			}
		}
		
		internal static string validPanini8 {
			get {
				return ResourceManager.GetString("validPanini8", resourceCulture);
			}
		}
		
		internal static string validPanini9 {
			get {
				return ResourceManager.GetString("validPanini9", resourceCulture);
			}
		}
		
		internal static string validRdm1 {
			get {
				return ResourceManager.GetString("validRdm1", resourceCulture);
			}
		}
		
		internal static string validSmartSource1 {
			get {
				return ResourceManager.GetString("validSmartSource1", resourceCulture);
			}
		}
		
		internal static string validUrl1 {
			get {
				return ResourceManager.GetString("validUrl1", resourceCulture);
			}
		}
		
		internal static string WebScanErrStr {
			get {
				return ResourceManager.GetString("WebScanErrStr", resourceCulture);
			}
		}
	}
}
