namespace CaptureNET.Resources {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Strings {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("CaptureNET.Resources.Strings", typeof(Strings).Assembly);
				}
				return resourceMan;
			}
		}
		
		internal static global::System.Globalization.CultureInfo Culture {
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}
		
		internal static string niClearButton {
			get { return ResourceManager.GetString("niClearButton", resourceCulture); }
		}
		
		internal static string niFormClosing {
			get { return ResourceManager.GetString("niFormClosing", resourceCulture); }
		}
		
		internal static string niFormName {
			get { return ResourceManager.GetString("niFormName", resourceCulture); }
		}
		
		internal static string niGetScan1 {
			get { return ResourceManager.GetString("niGetScan1", resourceCulture); }
		}
		
		internal static string niGetScan2 {
			get { return ResourceManager.GetString("niGetScan2", resourceCulture); }
		}
		
		internal static string niImportButton1 {
			get { return ResourceManager.GetString("niImportButton1", resourceCulture); }
		}
		
		internal static string niImportButton2 {
			get { return ResourceManager.GetString("niImportButton2", resourceCulture); }
		}
		
		internal static string niImportButton3 {
			get { return ResourceManager.GetString("niImportButton3", resourceCulture); }
		}
		
		internal static string niInit1 {
			get { return ResourceManager.GetString("niInit1", resourceCulture); }
		}
		
		internal static string niInitEx1 {
			get { return ResourceManager.GetString("niInitEx1", resourceCulture); }
		}
		
		internal static string niStartScan1 {
			get { return ResourceManager.GetString("niStartScan1", resourceCulture); }
		}
		
		internal static string niStopScan1 {
			get { return ResourceManager.GetString("niStopScan1", resourceCulture); }
		}
		
		internal static string wiaClearButton {
			get { return ResourceManager.GetString("wiaClearButton", resourceCulture); }
		}
		
		internal static string wiaCropImageControlDone1 {
			get { return ResourceManager.GetString("wiaCropImageControlDone1", resourceCulture); }
		}
		
		internal static string wiaCropImageControlError1 {
			get { return ResourceManager.GetString("wiaCropImageControlError1", resourceCulture); }
		}
		
		internal static string wiaDevicesLabel {
			get { return ResourceManager.GetString("wiaDevicesLabel", resourceCulture); }
		}
		
		internal static string wiaFormClosing1 {
			get { return ResourceManager.GetString("wiaFormClosing1", resourceCulture); }
		}
		
		internal static string wiaFormName {
			get { return ResourceManager.GetString("wiaFormName", resourceCulture); }
		}
		
		internal static string wiaGetScanInfo1 {
			get { return ResourceManager.GetString("wiaGetScanInfo1", resourceCulture); }
		}
		
		internal static string wiaGetScanInfo2 {
			get { return ResourceManager.GetString("wiaGetScanInfo2", resourceCulture); }
		}
		
		internal static string wiaHeightLabel1 {
			get { return ResourceManager.GetString("wiaHeightLabel1", resourceCulture); }
		}
		
		internal static string wiaHeightLabel2 {
			get { return ResourceManager.GetString("wiaHeightLabel2", resourceCulture); }
		}
		
		internal static string wiaOpenCloseButton1 {
			get { return ResourceManager.GetString("wiaOpenCloseButton1", resourceCulture); }
		}
		
		internal static string wiaOpenCloseButton2 {
			get { return ResourceManager.GetString("wiaOpenCloseButton2", resourceCulture); }
		}
		
		internal static string wiaOpenCloseClick1 {
			get { return ResourceManager.GetString("wiaOpenCloseClick1", resourceCulture); }
		}
		
		internal static string wiaOrientLandRadioButton {
			get { return ResourceManager.GetString("wiaOrientLandRadioButton", resourceCulture); }
		}
		
		internal static string wiaOrientPortRadioButton {
			get { return ResourceManager.GetString("wiaOrientPortRadioButton", resourceCulture); }
		}
		
		internal static string wiaScanButton1 {
			get { return ResourceManager.GetString("wiaScanButton1", resourceCulture); }
		}
		
		internal static string wiaScanButton2 {
			get { return ResourceManager.GetString("wiaScanButton2", resourceCulture); }
		}
		
		internal static string wiaScanButton3 {
			get { return ResourceManager.GetString("wiaScanButton3", resourceCulture); }
		}
		
		internal static string wiaScanButton4 {
			get { return ResourceManager.GetString("wiaScanButton4", resourceCulture); }
		}
		
		internal static string wiaScanButton5 {
			get { return ResourceManager.GetString("wiaScanButton5", resourceCulture); }
		}
		
		internal static string wiaScanButton6 {
			get { return ResourceManager.GetString("wiaScanButton6", resourceCulture); }
		}
		
		internal static string wiaScanButton7 {
			get { return ResourceManager.GetString("wiaScanButton7", resourceCulture); }
		}
		
		internal static string wiaScanButtonClick1 {
			get { return ResourceManager.GetString("wiaScanButtonClick1", resourceCulture); }
		}
		
		internal static string wiaScanButtonClick2 {
			get { return ResourceManager.GetString("wiaScanButtonClick2", resourceCulture); }
		}
		
		internal static string wiaScanButtonClick3 {
			get { return ResourceManager.GetString("wiaScanButtonClick3", resourceCulture); }
		}
		
		internal static string wiaScanInfoGroupBox {
			get { return ResourceManager.GetString("wiaScanInfoGroupBox", resourceCulture); }
		}
		
		internal static string wiaScanSetGroupBox {
			get { return ResourceManager.GetString("wiaScanSetGroupBox", resourceCulture); }
		}
		
		internal static string wiaScanSizeComboBox1 {
			get { return ResourceManager.GetString("wiaScanSizeComboBox1", resourceCulture); }
		}
		
		internal static string wiaScanSizeComboBox2 {
			get { return ResourceManager.GetString("wiaScanSizeComboBox2", resourceCulture); }
		}
		
		internal static string wiaScanSizeComboBox3 {
			get { return ResourceManager.GetString("wiaScanSizeComboBox3", resourceCulture); }
		}
		
		internal static string wiaScanSizeLabel {
			get { return ResourceManager.GetString("wiaScanSizeLabel", resourceCulture); }
		}
		
		internal static string wiaScannerApiLabel1 {
			get { return ResourceManager.GetString("wiaScannerApiLabel1", resourceCulture); }
		}
		
		internal static string wiaScannerApiLabel2 {
			get { return ResourceManager.GetString("wiaScannerApiLabel2", resourceCulture); }
		}
		
		internal static string wiaScannerMakeLabel1 {
			get { return ResourceManager.GetString("wiaScannerMakeLabel1", resourceCulture); }
		}
		
		internal static string wiaScannerMakeLabel2 {
			get { return ResourceManager.GetString("wiaScannerMakeLabel2", resourceCulture); }
		}
		
		internal static string wiaScannerModelLabel1 {
			get { return ResourceManager.GetString("wiaScannerModelLabel1", resourceCulture); }
		}
		
		internal static string wiaScannerModelLabel2 {
			get { return ResourceManager.GetString("wiaScannerModelLabel2", resourceCulture); }
		}
		
		internal static string wiaScannerOsLabel1 {
			get { return ResourceManager.GetString("wiaScannerOsLabel1", resourceCulture); }
		}
		
		internal static string wiaScannerOsLabel2 {
			get { return ResourceManager.GetString("wiaScannerOsLabel2", resourceCulture); }
		}
		
		internal static string wiaScannerReleaseLabel1 {
			get { return ResourceManager.GetString("wiaScannerReleaseLabel1", resourceCulture); }
		}
		
		internal static string wiaScannerReleaseLabel2 {
			get { return ResourceManager.GetString("wiaScannerReleaseLabel2", resourceCulture); }
		}
		
		internal static string wiaScannerSnLabel1 {
			get { return ResourceManager.GetString("wiaScannerSnLabel1", resourceCulture); }
		}
		
		internal static string wiaScannerSnLabel2 {
			get { return ResourceManager.GetString("wiaScannerSnLabel2", resourceCulture); }
		}
		
		internal static string wiaStartScan1 {
			get { return ResourceManager.GetString("wiaStartScan1", resourceCulture); }
		}
		
		internal static string wiaStopScan1 {
			get { return ResourceManager.GetString("wiaStopScan1", resourceCulture); }
		}
		
		internal static string wiaUseNativeCB {
			get { return ResourceManager.GetString("wiaUseNativeCB", resourceCulture); }
		}
		
		internal static string wiaUseNativeCbChanged1 {
			get { return ResourceManager.GetString("wiaUseNativeCbChanged1", resourceCulture); }
		}
		
		internal static string wiaWidthLabel1 {
			get { return ResourceManager.GetString("wiaWidthLabel1", resourceCulture); }
		}
		
		internal static string wiaWidthLabel2 {
			get { return ResourceManager.GetString("wiaWidthLabel2", resourceCulture); }
		}
	}
}
