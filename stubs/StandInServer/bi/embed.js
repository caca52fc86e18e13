// Stand-in for the BI server's embed script: a dashboard is a renderer that can't be had here, so
// after asking the authorization address with the user's token it shows in its container which
// dashboard it would show, filtered to which entity, in which language, or that it was refused.
window.BoldBI = {
    create: (options) => ({
        loadDashboard: async () => {
            const container = document.getElementById(options.embedContainerId);
            const response = await fetch(options.authorizationServer.url, {
                method: 'POST',
                headers: options.authorizationServer.headers,
                body: JSON.stringify({ dashboard: options.dashboardId })
            });
            const text = document.createElement('p');
            text.className = 'bi-dashboard';
            text.textContent = response.ok
                ? `Dashboard ${options.dashboardId} of ${options.serverUrl}, filtered to ${options.filterParameters}, in ${options.locale}`
                : `Authorization refused (${response.status})`;
            container.replaceChildren(text);
        }
    })
};
