/*
 * Lets the add-member page take a photo. OpenCamera shows the Camera form modally, and that form's
 * two events call back into page JavaScript: a chosen photo goes as base64 to Cashier_video, and
 * an error message goes to $.luck.error.
 */
using DSkin.DirectUI;
using DSkin.Forms;
using DSkin.Win32;
using System.Windows.Forms;
using System.Web;


namespace poscashier.pages
{
    public class addMember : MiniBlinkPage
    {

        [JSFunction]
        /// <summary>
        /// 打开摄像头
        /// </summary>
        public void OpenCamera()
        {
            // Handlers are attached before ShowDialog, which blocks until the form closes; the
            // form is disposed only after that.
            Camera cameraFrm = new Camera();
            cameraFrm.CameraPhotoErrorMsg += cameraFrm_CameraPhotoErrorMsg;
            cameraFrm.CameraPhotoSelected += cameraFrm_CameraPhotoSelected;
            cameraFrm.ShowDialog();
            cameraFrm.Dispose();
        }

        /// <summary>
        /// 选择要取的拍的照片以后返回的事件
        /// </summary>
        /// <param name="base64"></param>
        private void cameraFrm_CameraPhotoSelected(string base64)
        {
            this.InvokeJS("Cashier_video(\"" + base64 + "\")");
        }
        /// <summary>
        /// 返回错误的事件
        /// </summary>
        /// <param name="msg"></param>
        private void cameraFrm_CameraPhotoErrorMsg(string msg)
        {
            // The message is JavaScript-string-encoded so quotes or line breaks in it fit inside
            // the double-quoted literal.
            this.InvokeJS("$.luck.error(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\")");
        }
    }
}
