namespace GamingCenter.CtrlInternetSharing
{
    /// <summary>
    /// Polls InternetSharingUtil.IsSharing every 3 seconds while started, and reports each result
    /// through OnStatusUpdated.
    /// </summary>
    class SharingStatusUpdater : PollingUpdater
    {
        public delegate void dlg_statusUpdated(bool isSharing);
        public event dlg_statusUpdated OnStatusUpdated;

        public SharingStatusUpdater() : base(3000)
        {
        }

        protected override void Update()
        {
            dlg_statusUpdated handler = OnStatusUpdated;
            if (handler != null)
            {
                handler(InternetSharingUtil.IsSharing());
            }
        }
    }
}
