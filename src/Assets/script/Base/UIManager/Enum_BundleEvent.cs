namespace Assets.Script
{
    /// <summary>
    /// 资源包加载的事件
    /// </summary>
    public enum Enum_BundleEvent : int
    {
        /// <summary>
        /// 一个包加载完: (包名)
        /// </summary>
        ms_AssetBundleManager_HaveLoadFile = 0,
        /// <summary>
        /// 加载进度: (说明, 进度 0~1); 一个分包加载完: (分包名)
        /// </summary>
        toLoadingUI = 1,
    }
}
