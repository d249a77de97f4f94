namespace poscashier.DTO
{
    /// <summary>
    /// Sent to the page as JSON by GetEditionInfo; a field stays null when its version could not be
    /// read.
    /// </summary>
    public class EditionDto
    {
        /// <summary>
        /// 程序版本信息
        /// </summary>
        public string VersionExe { get; set; }

        /// <summary>
        /// 自动更新程序版本信息
        /// </summary>
        public string VersionAutoExe { get; set; }
    }
}
