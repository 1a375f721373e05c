namespace CropImageControl.Resources {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Strings {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					resourceMan = new global::System.Resources.ResourceManager("CropImageControl.Resources.Strings", typeof(Strings).Assembly);
				}
				return resourceMan;
			}
		}
		
		internal static global::System.Globalization.CultureInfo Culture {
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}
		
		internal static string cropImgToolStripText {
			get { return ResourceManager.GetString("cropImgToolStripText", resourceCulture); }
		}
		
		internal static string ciToolStripResetButton {
			get { return ResourceManager.GetString("ciToolStripResetButton", resourceCulture); }
		}
		
		internal static string ciToolStripRotButton {
			get { return ResourceManager.GetString("ciToolStripRotButton", resourceCulture); }
		}
		
		internal static string ciToolStripCropButton {
			get { return ResourceManager.GetString("ciToolStripCropButton", resourceCulture); }
		}
		
		internal static string ciToolStripDoneButton {
			get { return ResourceManager.GetString("ciToolStripDoneButton", resourceCulture); }
		}
	}
}
