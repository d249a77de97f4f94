/*
 * Exposes OpenCamera to page JavaScript. It shows the Camera dialog modally and forwards its
 * results as script calls: a base64 photo goes to Cashier_video, and an error message goes to a
 * popup.
 */
using System.Windows.Forms;
using DSkin.Forms;
using DSkin;
using DSkin.DirectUI;
using System.Web;
namespace poscashier.pages
{
    public class main : MiniBlinkPage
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
            // The base64 text is inserted between double quotes in the script as given.
            InvokeJS("Cashier_video(\"" + base64 + "\")");
        }
        private void cameraFrm_CameraPhotoErrorMsg(string msg)
        {
            InvokeJS("$.luck.error(\"" + HttpUtility.JavaScriptStringEncode(msg) + "\")");
        }
    }
}
