/*
 * Shows a camera picker, plays the chosen DirectShow video input device live, and on request saves
 * one frame as a JPEG under the startup folder while keeping a Base64 copy for the caller. Loading
 * creates the folder, fills the device list and opens the device at _index; changing the selection
 * reopens with the new index. The capture click arms flag and attaches the frame handler, which
 * runs on the capture thread, saves one frame, disarms flag and queues ShowImage onto the UI
 * thread. Choosing the photo raises CameraPhotoSelected with the Base64 text and closes the form,
 * and failures are reported through CameraPhotoErrorMsg.
 */
namespace poscashier
{
  using System;
  using System.ComponentModel;
  using System.IO;
  using System.Drawing;
  using System.Threading;
  using System.Windows.Forms;
  using AForge.Video;
  using AForge.Video.DirectShow;
  using DSkin.Forms;
  using DSkin;
  using DSkin.Common;
  using DSkin.Controls;
  using DSkin.DirectUI;
  using AForge.Controls;
  using System.Drawing.Imaging;

  /// <summary>
  /// 摄像头
  /// </summary>
  public class Camera : DSkinForm
  {
    /// <summary>
    /// 枚举所有视频输入设备
    /// </summary>
    private FilterInfoCollection videoDevices;
    /// <summary>
    /// 视频源
    /// </summary>
    private VideoCaptureDevice videoSource = null;
    private DSkinComboBox cmb_drivers;
    private DSkinButton btn_Selected;
    private DSkinButton btn_Camera;
    private DSkinLabel dSkinLabel12;
    private PictureBox pictureBox_Show;
    private VideoSourcePlayer videoPlayer;
    /// <summary>
    /// 0 means the next frame reaching videoSource_NewFrame is saved; 1 means frames are dropped.
    /// The capture click sets 0 and the handler sets 1 again after one save.
    /// </summary>
    private int flag = 1;
    /// <summary>
    /// Index into videoDevices used by OpenCapture; it also matches cmb_drivers, because the list
    /// is filled in device order. It starts at 0, so the first device is opened on load.
    /// </summary>
    private int _index = 0;
    public event CameraPhotoErrorMsgHandler CameraPhotoErrorMsg;
    public event CameraPhotoSelectedHandler CameraPhotoSelected;
    /// <summary>
    /// Relative folder with a separator at both ends, so Application.StartupPath plus dirc plus a
    /// file name forms a full path.
    /// </summary>
    private string dirc = Path.DirectorySeparatorChar + "UserFace" + Path.DirectorySeparatorChar;
    private string img = "";//图片名称
    /// <summary>
    /// Base64 JPEG of the last saved frame, handed to CameraPhotoSelected; it is null when encoding
    /// failed.
    /// </summary>
    private string base64 = string.Empty;
    private IContainer components = null;

    public Camera()
    {
      InitializeComponent();
    }

    /// <summary>
    /// 加载摄像头设备名称
    /// </summary>
    private void LoadCaptureList()
    {
      try
      {
        this.videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
        if (this.videoDevices.Count == 0)
          throw new ApplicationException();

        cmb_drivers.Items.Clear();
        for (int i = 0; i < this.videoDevices.Count; i++)
        {
          DuiLabel dui = new DuiLabel();
          dui.Width = 180;
          dui.Text = this.videoDevices[i].Name;
          dui.Tag = this.videoDevices[i].MonikerString;
          dui.Font = new Font("微软雅黑", 11, dui.Font.Style);
          cmb_drivers.Items.Add(dui);
        }
        cmb_drivers.SelectedIndex = _index; //记住电脑中第一个摄像头设备
        ThemeTools.SetComboBoxTheme(cmb_drivers);

        // OpenCapture enumerates the devices again and starts the player on the device at _index.
        OpenCapture();
      }
      catch (Exception)
      {
        if (CameraPhotoErrorMsg != null)
        {
          CameraPhotoErrorMsg("未检测到摄像头！");
        }
        // Any failure here, including finding no devices, raises the error event and then closes
        // the form.
        this.Close();
        videoDevices = null;
      }
    }

    private void OpenCapture()
    {
      try
      {
        this.videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
        if (this.videoDevices.Count == 0)
          throw new ApplicationException();

        // If _index is outside the current device list, the exception lands in the catch below and
        // is reported as no camera found.
        videoSource = new VideoCaptureDevice(videoDevices[_index].MonikerString);
        videoSource.DesiredFrameSize = new Size(400, 300);
        videoSource.DesiredFrameRate = 1;

        // Stopping the player before assigning the new source is what lets a selection change
        // switch cameras.
        if (videoPlayer != null)
          videoPlayer.Stop();
        this.videoPlayer.VideoSource = videoSource;
        this.videoPlayer.Start();

      }
      catch (Exception)
      {
        if (CameraPhotoErrorMsg != null)
        {
          CameraPhotoErrorMsg("未检测到摄像头！");
        }
        videoDevices = null;
      }
    }

    /// <summary>
    /// 窗体加载函数
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Camera_Load(object sender, EventArgs e)
    {
      if (!Directory.Exists(Application.StartupPath + dirc))
        Directory.CreateDirectory(Application.StartupPath + dirc);
      LoadCaptureList();
    }

    private void cmb_drivers_SelectedIndexChanged(object sender, EventArgs e)
    {
      _index = cmb_drivers.SelectedIndex;//更换摄像头后重新指定摄像头

      OpenCapture();
    }

    private void Camera_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Blocks until the capture thread stops, so no NewFrame handler runs after the form has
      // gone.
      videoPlayer.SignalToStop();
      videoPlayer.WaitForStop();

    }

    private void btn_Camera_Click(object sender, EventArgs e)
    {
      // The button text doubles as its mode: after a capture it reads 清除, and a click returns to
      // live video and disables selection until the next capture.
      if (this.btn_Camera.Text == "清除")
      {
        this.pictureBox_Show.Visible = false;
        this.pictureBox_Show.Image = null;
        this.videoPlayer.Visible = true;
        this.btn_Camera.Text = "拍照";
        this.btn_Selected.Enabled = false;
      }
      else
      {
        try
        {
          flag = 0;
          // The handler of an earlier click is removed first, so each frame reaches it once.
          videoSource.NewFrame -= new NewFrameEventHandler(videoSource_NewFrame);
          videoSource.NewFrame += new NewFrameEventHandler(videoSource_NewFrame);
          // This blocks the UI thread for one second; ShowImage is queued with BeginInvoke, so the
          // preview can only appear after this handler returns.
          Thread.Sleep(1000);
        }
        catch
        {
          if (CameraPhotoErrorMsg != null)
          {
            CameraPhotoErrorMsg("抓取图像时出现错误！");
          }
        }
      }
    }

    /// <summary>
    /// 获取视频源影像信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void videoSource_NewFrame(object sender, NewFrameEventArgs eventArgs)
    {
      // The clone is what gets encoded and saved, and it is disposed at the end whether or not
      // flag was 0.
      var bitmap = (Bitmap)eventArgs.Frame.Clone();
      if (flag == 0)
      {
        // If encoding fails, base64 becomes null while the file is still written.
        base64 = ImgToBase64String(bitmap);
        // Name has second resolution on a 24-hour clock, e.g. 20240105151522.jpg.
        img = dirc + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg";
        bitmap.Save(Application.StartupPath + img);

        // Resetting to 1 limits each click to one saved frame, although the handler stays
        // attached.
        flag = 1;

        ShowImage();
      }
      bitmap.Dispose();
    }

    #region 字符与图片互转
    /// <summary>
    /// 图片转成Base64
    /// </summary>
    /// <param name="bmp">需要转换的图片</param>
    private string ImgToBase64String(Bitmap bmp)
    {
      try
      {
        MemoryStream ms = new MemoryStream();
        bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
        byte[] arr = new byte[ms.Length];
        ms.Position = 0;
        ms.Read(arr, 0, (int)ms.Length);
        ms.Close();
        return Convert.ToBase64String(arr);

      }
      catch (Exception)
      {
        return null;
      }
    }
    #endregion

    private delegate void ShowImageDelegate();

    private void ShowImage()
    {
      if (!InvokeRequired)
      {
        this.pictureBox_Show.Visible = true;
        this.pictureBox_Show.SizeMode = PictureBoxSizeMode.StretchImage;
        // The image is loaded from the saved file because the bitmap is disposed in
        // videoSource_NewFrame right after this call is queued.
        this.pictureBox_Show.Load(Application.StartupPath + img);
        this.btn_Selected.Enabled = true;
        this.btn_Camera.Text = "清除";
        this.videoPlayer.Visible = false;
      }
      else
      {
        ShowImageDelegate deleg = new ShowImageDelegate(this.ShowImage);
        // BeginInvoke does not wait: Camera_FormClosing may be waiting on the UI thread for the
        // capture thread to stop.
        this.BeginInvoke(deleg);
      }
    }

    private void btn_Selected_Click(object sender, EventArgs e)
    {
      // With no captured image shown, the click does nothing.
      if (this.pictureBox_Show.Image == null) return;
      if (CameraPhotoSelected != null)
        CameraPhotoSelected(base64);
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.cmb_drivers = new DSkinComboBox();
      this.btn_Selected = new DSkinButton();
      this.btn_Camera = new DSkinButton();
      this.dSkinLabel12 = new DSkinLabel();
      this.pictureBox_Show = new PictureBox();
      this.videoPlayer = new VideoSourcePlayer();
      ((ISupportInitialize)(this.cmb_drivers.InnerListBox)).BeginInit();
      ((ISupportInitialize)(this.pictureBox_Show)).BeginInit();
      this.SuspendLayout();
      // 
      // cmb_drivers
      // 
      this.cmb_drivers.AdaptImage = true;
      this.cmb_drivers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.cmb_drivers.AutoDrawSelecedItem = true;
      this.cmb_drivers.Borders.BottomColor = Color.Transparent;
      this.cmb_drivers.Borders.LeftColor = Color.Transparent;
      this.cmb_drivers.Borders.RightColor = Color.Transparent;
      this.cmb_drivers.Borders.TopColor = Color.Transparent;
      this.cmb_drivers.ButtonBorderColor = Color.Gray;
      this.cmb_drivers.ButtonBorderWidth = 0;
      this.cmb_drivers.DialogResult = DialogResult.None;
      this.cmb_drivers.DisplayMember = null;
      this.cmb_drivers.DuiBackgroundRender.BorderColor = Color.LightGray;
      this.cmb_drivers.DuiBackgroundRender.Radius = 10;
      this.cmb_drivers.DuiBackgroundRender.RenderBorders = true;
      this.cmb_drivers.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
      this.cmb_drivers.ForeColor = Color.FromArgb(146, 146, 146);
      this.cmb_drivers.HoverColor = Color.Empty;
      this.cmb_drivers.HoverImage = null;
      this.cmb_drivers.InnerListBox.BackColor = Color.Transparent;
      this.cmb_drivers.InnerListBox.Location = new Point(0, 0);
      this.cmb_drivers.InnerListBox.Name = "";
      this.cmb_drivers.InnerListBox.ScrollBarWidth = 12;
      this.cmb_drivers.InnerListBox.TabIndex = 0;
      this.cmb_drivers.InnerListBox.Value = 0D;
      this.cmb_drivers.IsDrawText = false;
      this.cmb_drivers.ItemHoverBackColor = Color.FromArgb(51, 153, 255);
      this.cmb_drivers.Location = new Point(279, 339);
      this.cmb_drivers.Margin = new Padding(4);
      this.cmb_drivers.Name = "cmb_drivers";
      this.cmb_drivers.NormalImage = null;
      this.cmb_drivers.PaddingLeft = 2;
      this.cmb_drivers.PressColor = Color.Empty;
      this.cmb_drivers.PressedImage = null;
      this.cmb_drivers.Radius = 0;
      this.cmb_drivers.RoundStyle = RoundStyle.None;
      this.cmb_drivers.SelectedIndex = -1;
      this.cmb_drivers.ShowArrow = true;
      this.cmb_drivers.ShowButtonBorder = false;
      this.cmb_drivers.Size = new Size(134, 27);
      this.cmb_drivers.TabIndex = 16;
      this.cmb_drivers.Text = "dSkinComboBox1";
      this.cmb_drivers.TextAlign = ContentAlignment.MiddleLeft;
      this.cmb_drivers.TextPadding = 3;
      this.cmb_drivers.ToolStripDropDown.BorderColor = Color.DarkGray;
      this.cmb_drivers.ToolStripDropDown.LayoutStyle = ToolStripLayoutStyle.Flow;
      this.cmb_drivers.ToolStripDropDown.MinimumSize = new Size(18, 18);
      this.cmb_drivers.ToolStripDropDown.Name = "";
      this.cmb_drivers.ToolStripDropDown.Padding = new Padding(0);
      this.cmb_drivers.ToolStripDropDown.Resizable = false;
      this.cmb_drivers.ToolStripDropDown.ResizeGridColor = Color.FromArgb(125, 125, 125);
      this.cmb_drivers.ToolStripDropDown.ResizeGridSize = new Size(16, 16);
      this.cmb_drivers.ToolStripDropDown.Size = new Size(18, 18);
      this.cmb_drivers.ToolStripDropDown.WhereIsResizeGrid = ResizeGridLocation.BottomRight;
      this.cmb_drivers.ValueMember = null;
      this.cmb_drivers.SelectedIndexChanged += new EventHandler(this.cmb_drivers_SelectedIndexChanged);
      // 
      // btn_Selected
      // 
      this.btn_Selected.AdaptImage = true;
      this.btn_Selected.BaseColor = Color.FromArgb(65, 192, 96);
      this.btn_Selected.ButtonBorderColor = Color.Transparent;
      this.btn_Selected.ButtonBorderWidth = 1;
      this.btn_Selected.DialogResult = DialogResult.None;
      this.btn_Selected.Enabled = false;
      this.btn_Selected.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
      this.btn_Selected.ForeColor = Color.White;
      this.btn_Selected.HoverColor = Color.Empty;
      this.btn_Selected.HoverImage = null;
      this.btn_Selected.Location = new Point(118, 338);
      this.btn_Selected.Margin = new Padding(4);
      this.btn_Selected.Name = "btn_Selected";
      this.btn_Selected.NormalImage = null;
      this.btn_Selected.PressColor = Color.Empty;
      this.btn_Selected.PressedImage = null;
      this.btn_Selected.Radius = 10;
      this.btn_Selected.ShowButtonBorder = true;
      this.btn_Selected.Size = new Size(85, 28);
      this.btn_Selected.TabIndex = 15;
      this.btn_Selected.Text = "选定";
      this.btn_Selected.TextAlign = ContentAlignment.MiddleCenter;
      this.btn_Selected.TextPadding = 0;
      this.btn_Selected.Click += new EventHandler(this.btn_Selected_Click);
      // 
      // btn_Camera
      // 
      this.btn_Camera.AdaptImage = true;
      this.btn_Camera.BaseColor = Color.FromArgb(65, 192, 96);
      this.btn_Camera.ButtonBorderColor = Color.Transparent;
      this.btn_Camera.ButtonBorderWidth = 1;
      this.btn_Camera.DialogResult = DialogResult.None;
      this.btn_Camera.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel);
      this.btn_Camera.ForeColor = Color.White;
      this.btn_Camera.HoverColor = Color.Empty;
      this.btn_Camera.HoverImage = null;
      this.btn_Camera.Location = new Point(18, 338);
      this.btn_Camera.Margin = new Padding(4);
      this.btn_Camera.Name = "btn_Camera";
      this.btn_Camera.NormalImage = null;
      this.btn_Camera.PressColor = Color.Empty;
      this.btn_Camera.PressedImage = null;
      this.btn_Camera.Radius = 10;
      this.btn_Camera.ShowButtonBorder = true;
      this.btn_Camera.Size = new Size(85, 28);
      this.btn_Camera.TabIndex = 14;
      this.btn_Camera.Text = "拍照";
      this.btn_Camera.TextAlign = ContentAlignment.MiddleCenter;
      this.btn_Camera.TextPadding = 0;
      this.btn_Camera.Click += new EventHandler(this.btn_Camera_Click);
      // 
      // dSkinLabel12
      // 
      this.dSkinLabel12.Font = new Font("微软雅黑", 14F, FontStyle.Regular, GraphicsUnit.Pixel);
      this.dSkinLabel12.ForeColor = Color.FromArgb(42, 42, 42);
      this.dSkinLabel12.Location = new Point(213, 342);
      this.dSkinLabel12.Margin = new Padding(4);
      this.dSkinLabel12.Name = "dSkinLabel12";
      this.dSkinLabel12.Size = new Size(63, 21);
      this.dSkinLabel12.TabIndex = 13;
      this.dSkinLabel12.Text = "设备列表";
      // 
      // pictureBox_Show
      // 
      this.pictureBox_Show.Location = new Point(0, 33);
      this.pictureBox_Show.Name = "pictureBox_Show";
      this.pictureBox_Show.Size = new Size(418, 303);
      this.pictureBox_Show.TabIndex = 12;
      this.pictureBox_Show.TabStop = false;
      this.pictureBox_Show.Visible = false;
      // 
      // videoPlayer
      // 
      this.videoPlayer.Location = new Point(0, 30);
      this.videoPlayer.Name = "videoPlayer";
      this.videoPlayer.Size = new Size(418, 303);
      this.videoPlayer.TabIndex = 11;
      this.videoPlayer.Text = "videoPlayer";
      this.videoPlayer.VideoSource = null;
      // 
      // Camera
      // 
      this.AutoScaleDimensions = new SizeF(6F, 12F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BorderColor = Color.FromArgb(65, 192, 96);
      this.CanResize = false;
      this.CaptionBackColors = new Color[] { Color.FromArgb(65, 192, 96) };
      this.CaptionColor = Color.White;
      this.CaptionFont = new Font("微软雅黑", 13F, FontStyle.Regular, GraphicsUnit.Pixel);
      this.CaptionHeight = 29;
      this.CaptionOffset = new Point(5, 0);
      this.CaptionShowMode = TextShowModes.Ordinary;
      this.ClientSize = new Size(420, 370);
      this.CloseBox.NormalColor = Color.White;
      this.Controls.Add(this.cmb_drivers);
      this.Controls.Add(this.btn_Selected);
      this.Controls.Add(this.btn_Camera);
      this.Controls.Add(this.dSkinLabel12);
      this.Controls.Add(this.pictureBox_Show);
      this.Controls.Add(this.videoPlayer);
      this.DrawIcon = false;
      this.EnableAnimation = false;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "Camera";
      this.ShowIcon = false;
      this.Text = "视频拍照";
      this.FormClosing += new FormClosingEventHandler(this.Camera_FormClosing);
      this.Load += new EventHandler(this.Camera_Load);
      ((ISupportInitialize)(this.cmb_drivers.InnerListBox)).EndInit();
      ((ISupportInitialize)(this.pictureBox_Show)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
