/*
 * Shows a live feed from a chosen video input device, captures one frame on request, saves it as a
 * JPEG under the UserFace folder beside the executable, and passes its Base64 text to subscribers.
 * On load the folder is created, the devices are listed into cmb_drivers, and OpenCapture binds a
 * VideoCaptureDevice for the device at _index to videoPlayer. The capture button sets flag to 0
 * and attaches videoSource_NewFrame. The next frame, handled on the capture thread, is encoded and
 * saved, flag goes back to 1, and ShowImage moves the preview onto the UI thread. btn_Selected
 * then raises CameraPhotoSelected with the stored Base64 and closes the form.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using DSkin.DirectUI;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Threading;

namespace PosCashier
{
    public partial class Camera : DSkin.Forms.DSkinForm
    {
        /// <summary>
        /// Raised with a message text when no device is found or a capture step throws; every raise
        /// first checks for subscribers, because the field is null when there are none.
        /// </summary>
        public event CameraPhotoErrorMsgHandler CameraPhotoErrorMsg;
        /// <summary>
        /// Raised by btn_Selected_Click with the Base64 JPEG of the last captured frame.
        /// </summary>
        public event CameraPhotoSelectedHandler CameraPhotoSelected;
        /// <summary>
        /// 枚举视频设备
        /// </summary>
        private FilterInfoCollection videoDevices;
        /// <summary>
        /// 视频对象
        /// </summary>
        private VideoCaptureDevice videoSource;
        /// <summary>
        /// Device listing and video start wait until Camera_Load.
        /// </summary>
        public Camera()
        {
            InitializeComponent();
        }

        #region 功能函数

        /// <summary>
        /// 加载摄像头设备
        /// </summary>
        private void LoadCaptureList()
        {
            try
            {
                //得到摄像头对象
                //获取当前系统可用视频捕获设备的集合  
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                // An empty device list is turned into an exception, so the catch below reports it
                // and closes the form.
                if (videoDevices.Count == 0)
                    throw new ApplicationException();

                //把摄像头加载到cmb_drivers里
                cmb_drivers.Items.Clear();
                //取得摄像头的个数
                for (int i = 0; i < videoDevices.Count; i++)
                {
                    //枚举所有视频输入设备  
                    DuiLabel item = new DuiLabel();
                    // Each device becomes a DuiLabel that shows its name and keeps its moniker in
                    // Tag, though OpenCapture chooses the device by position instead.
                    item.Width = 180;
                    item.Text = videoDevices[i].Name;
                    item.Tag = videoDevices[i].MonikerString;
                    item.Font = new Font("微软雅黑", 11f, item.Font.Style);
                    cmb_drivers.Items.Add(item);
                }

                // _index starts at 0, so the first device is selected on load.
                cmb_drivers.SelectedIndex = _index;

                ThemeTools.SetComboBoxTheme(cmb_drivers);
                // OpenCapture enumerates the devices again and starts the player for _index.
                OpenCapture();
            }
            catch (Exception se)
            {
                if (CameraPhotoErrorMsg != null)
                {
                    CameraPhotoErrorMsg("未检测到摄像头！");
                }
                // Close raises FormClosing, which runs Camera_FormClosing to stop the player.
                this.Close();
                videoDevices = null;
            }
        }

        /// <summary>
        /// 打开摄像头
        /// </summary>
        private void OpenCapture()
        {
            try
            {
                // The device list is enumerated again on every call rather than reusing the one
                // from LoadCaptureList.
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
                if (videoDevices.Count == 0)
                    throw new ApplicationException();

                // The device is picked by its position in the combo. If _index is out of range,
                // the indexer throws and the catch reports the error.
                videoSource = new VideoCaptureDevice(videoDevices[_index].MonikerString);
                // Requests 400x300 frames at one frame per second; these are the desired values
                // handed to the device.
                videoSource.DesiredFrameSize = new System.Drawing.Size(400, 300);
                videoSource.DesiredFrameRate = 1;

                // Stops any running stream before the new source is bound, so switching devices
                // does not leave the old one running.
                if (videoPlayer != null)
                    videoPlayer.Stop();

                //视频绑定
                videoPlayer.VideoSource = videoSource;
                videoPlayer.Start();
            }
            catch (Exception se)
            {
                if (CameraPhotoErrorMsg != null)
                {
                    CameraPhotoErrorMsg("未检测到摄像头！");
                }
                videoDevices = null;
            }
        }


        #endregion

        #region 事件函数

        /// <summary>
        /// 0 means the next frame that arrives should be kept. videoSource_NewFrame sets it back to
        /// 1, so only one frame is saved per click.
        /// </summary>
        private int flag = 1;
        private int _index = 0;
        /// <summary>
        /// Relative to Application.StartupPath; the slash at each end lets the startup path and a
        /// file name be joined by plain concatenation.
        /// </summary>
        private string dirc = "\\UserFace\\";
        /// <summary>
        /// Path relative to the startup folder: dirc, then a yyyyMMddHHmmss timestamp, then ".jpg".
        /// </summary>
        private string img = "";
        /// <summary>
        /// Base64 of the last captured JPEG; it stays empty until a capture happens.
        /// </summary>
        private string base64 = string.Empty;

        /// <summary>
        /// The folder must exist before videoSource_NewFrame saves a file into it.
        /// </summary>
        private void Camera_Load(object sender, EventArgs e)
        {
            //是否有本目录
            if (!System.IO.Directory.Exists(Application.StartupPath + dirc))
                System.IO.Directory.CreateDirectory(Application.StartupPath + dirc);

            //加载摄像头设备
            LoadCaptureList();
        }

        #region 设备选择

        /// <summary>
        /// Choosing another device restarts capture on the new index.
        /// </summary>
        private void cmb_drivers_SelectedIndexChanged(object sender, EventArgs e)
        {
            _index = cmb_drivers.SelectedIndex;
            OpenCapture();
        }

        #endregion

        private void Camera_FormClosing(object sender, FormClosingEventArgs e)
        {
            // WaitForStop blocks the closing UI thread until the video source has stopped
            // delivering frames.
            videoPlayer.SignalToStop();
            videoPlayer.WaitForStop();
        }

        private void btn_Camera_Click(object sender, EventArgs e)
        {
            // The button text also serves as state: "清除" means a captured photo is on show, and
            // clicking returns to the live view.
            if (btn_Camera.Text == "清除")
            {
                pictureBox_Show.Visible = false;
                pictureBox_Show.Image = null;
                videoPlayer.Visible = true;
                btn_Camera.Text = "拍照";
                // Selecting is allowed only while a captured image is displayed.
                btn_Selected.Enabled = false;
            }
            else
            {
                try
                {
                    // Arms a one-shot capture that the frame handler checks.
                    flag = 0;
                    //给NewFrame事件绑定视频图片获取函数
                    videoSource.NewFrame -= new NewFrameEventHandler(videoSource_NewFrame);
                    // Removing the handler before adding it keeps a single subscription, however
                    // many times the button is clicked.
                    videoSource.NewFrame += new NewFrameEventHandler(videoSource_NewFrame);
                    //睡眠1秒，等待截取视频图片
                    Thread.Sleep(1000);
                }
                catch
                {
                    // Reached, for example, when videoSource is null because OpenCapture failed.
                    if (CameraPhotoErrorMsg != null)
                    {
                        CameraPhotoErrorMsg("抓取图像时出现错误！");
                    }
                }
            }
        }

        // 视频图片获取函数
        private void videoSource_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            //获取原始图像克隆图像
            Bitmap image = (Bitmap)eventArgs.Frame.Clone();
            // The handler stays attached after a capture and runs for every frame; only flag
            // decides whether a frame is kept, and the clone is made either way.
            if (flag == 0)
            {

                // ImgToBase64String returns null on failure, and that null would then be passed on
                // by btn_Selected_Click.
                base64 = ImgToBase64String(image);
                // Names use one-second resolution, so two captures within the same second target
                // the same file.
                img = dirc + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
                image.Save(Application.StartupPath + img);
                // Cleared before ShowImage, so the frames that follow are ignored.
                flag = 1;
                ShowImage();
            }
            // The clone is disposed in both branches; the preview is loaded from the saved file,
            // not from this bitmap.
            image.Dispose();
        }

        /// <summary>
        /// Encodes the bitmap as JPEG into memory, reads the bytes back and returns them as Base64,
        /// or null if any step throws.
        /// </summary>
        private string ImgToBase64String(Bitmap bmp)
        {
            try
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                bmp.Save(ms, ImageFormat.Jpeg);
                byte[] arr = new byte[ms.Length];
                // The stream must be rewound after Save, or Read would start at the end and copy
                // nothing.
                ms.Position = 0;
                ms.Read(arr, 0, (int)ms.Length);
                ms.Close();
                return Convert.ToBase64String(arr);
            }
            catch (Exception ex)
            {
                return null;
            }
        }


        delegate void ShowImageDelegate(); //跨线程图片展示代理

        private void ShowImage()
        {
            // Called from the capture thread; BeginInvoke hands the work to the UI thread without
            // waiting, as Camera_FormClosing may be waiting there for the capture thread.
            if (!this.InvokeRequired)
            {
                pictureBox_Show.Visible = true;
                pictureBox_Show.SizeMode = PictureBoxSizeMode.StretchImage;
                // Loads by path from the file videoSource_NewFrame wrote, so the preview does not
                // depend on the frame bitmap.
                pictureBox_Show.Load(Application.StartupPath + img);
                btn_Selected.Enabled = true;
                btn_Camera.Text = "清除";
                // Only hides the live view; the stream keeps running behind the preview.
                videoPlayer.Visible = false;
            }
            else
            {
                ShowImageDelegate SID = new ShowImageDelegate(ShowImage);
                this.BeginInvoke(SID);
            }
        }

        #endregion

        private void btn_Selected_Click(object sender, EventArgs e)
        {
            // A null Image means nothing has been captured, or the capture was cleared.
            if (pictureBox_Show.Image == null)
                return;

            if (CameraPhotoSelected != null)
                CameraPhotoSelected(base64);

            // Closing runs Camera_FormClosing, which stops the video.
            this.Close();
        }
    }
}
