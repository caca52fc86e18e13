// Embeds the journey reports dashboard of the BI server into the page's #dashboard element,
// filtered to the picked entity and in the user's language, through the server's embed script.
window.initializeBoldBIDashboard = async (entityId, token, language, serverUrl, dashboardId, authorizationUrl) => {
    if (!window.BoldBI) {
        await new Promise((resolve, reject) => {
            const script = document.createElement('script');
            script.src = `${serverUrl}/embed.js`;
            script.onload = resolve;
            script.onerror = reject;
            document.head.appendChild(script);
        });
    }
    // The page may call before it has rendered its container.
    for (let i = 0; i < 100 && !document.getElementById('dashboard'); i++) {
        await new Promise(resolve => setTimeout(resolve, 100));
    }
    BoldBI.create({
        serverUrl: serverUrl,
        dashboardId: dashboardId,
        embedContainerId: 'dashboard',
        authorizationServer: { url: authorizationUrl, headers: { Authorization: `Bearer ${token}` } },
        filterParameters: `EntityId=${entityId}`,
        locale: language
    }).loadDashboard();
};
