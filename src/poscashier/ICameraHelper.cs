namespace PosCashier
{
    /// <summary>
    ///摄像头拍照成功的事件
    /// </summary>
    /// <param name="base64"></param>
    public delegate void CameraPhotoSelectedHandler(string base64);

    /// <summary>
    ///拍照处理中，出现的错误
    /// </summary>
    /// <param name="msg"></param>
    public delegate void CameraPhotoErrorMsgHandler(string msg);
}
