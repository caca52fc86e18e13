// The culture the user chose, kept in the browser and applied at the app's start.
window.blazorCulture = {
    get: () => window.localStorage['BlazorCulture'],
    set: (value) => window.localStorage['BlazorCulture'] = value
};

// Called once the culture drop-down has rendered: shows the saved culture as its choice.
window.loadCultreData = () => {
    const dropdown = document.getElementById('culture-for-boldbi');
    const saved = window.blazorCulture.get();
    if (dropdown && saved) dropdown.value = saved;
};
