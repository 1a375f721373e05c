using System;
using System.Drawing;

namespace CropImageControl
{
    // Data of the ImageDone event: the image given to SetImage and the image shown when Done was pressed.
    public class ImageDoneEventArgs : EventArgs
    {
        public Image startImg { get; set; }
        public Image endImg { get; set; }
    }

    // Data of the ControlError event: the exception a handler caught and the handler's name.
    public class ControlErrorArgs : EventArgs
    {
        public Exception controlEx { get; set; }
        public string methodName { get; set; }
    }
}
