/*
 * Lets page JavaScript open the modal Camera dialog through OpenCamera. The dialog's events send a
 * captured photo back to the page's Cashier_video function, or an error to a script popup.
 */
using System.Windows.Forms;
using DSkin.Forms;
using DSkin;
using DSkin.DirectUI;
using System.Media;
using System.Web;

namespace poscashier.pages
{
    public class create : MiniBlinkPage
    {
        [JSFunction]
        public void OpenCamera()
        {
            Camera cameraFrm = new Camera();
            cameraFrm.CameraPhotoErrorMsg += cameraFrm_CameraPhotoErrorMsg;
            cameraFrm.CameraPhotoSelected += cameraFrm_CameraPhotoSelected;
            cameraFrm.ShowDialog();
            cameraFrm.Dispose();
        }
       private void cameraFrm_CameraPhotoSelected(string base64)
        {
            InvokeJS("Cashier_video(\"" + base64 + "\")");
        }
        private void cameraFrm_CameraPhotoErrorMsg(string msg)
        {
            // The message is escaped for a JavaScript string literal before it is injected.
            InvokeJS("$.luck.error(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\")");
        }
    }
}
