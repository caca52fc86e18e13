namespace Engage.Blazor.Utilities
{
    /// <summary>
    /// The BlazorConfig section of appsettings.json: the addresses the app talks to.
    /// </summary>
    public class BlazorAppConfig
    {
        /// <summary>This app's own address, set at start from the host.</summary>
        public string WebsiteRootUrl { get; set; }
        public string ApiRootUrl { get; set; }
        /// <summary>The sign-in page.</summary>
        public string LoginUrl { get; set; }
        public string BlobStorageRootUrl { get; set; }
        public string HomePageUrl { get; set; }
        public string ModuleSwitcherAPXBaseUrl { get; set; }
        public string BoldBIServerUrl { get; set; }
        public string SiteIdentifier { get; set; }
        public string EmbedDashboardId { get; set; }
        public string BoldBIAuthorizationUrl { get; set; }
    }
}
