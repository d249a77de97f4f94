namespace PosCashier.DTO
{
    /// <summary>
    /// 升级程序返回的数据
    /// </summary>
    public class EditionDto
    {
        /// <summary>
        /// Filled by GetEditionInfo and sent to the page as JSON; either version may be null.
        /// </summary>
        public EditionDto()
        {
        }

        /// <summary>
        /// 当前版本
        /// </summary>
        public string VersionExe { get; set; }

        /// <summary>
        /// 升级程序的版本
        /// </summary>
        public string VersionAutoExe { get; set; }
    }
}
