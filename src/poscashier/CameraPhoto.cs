/*
 * Callback signatures for camera capture: a base64 photo or an error message.
 */
namespace poscashier
{
    public delegate void CameraPhotoSelectedHandler(string base64);
    public delegate void CameraPhotoErrorMsgHandler(string msg);
}
