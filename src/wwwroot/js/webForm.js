// The web form's share link: Copy link puts it on the clipboard, then shows the "copied" message
// for a couple of seconds.
export async function copyText(text) {
    await navigator.clipboard.writeText(text);
    const message = document.getElementById("custom-tooltip");
    message.style.display = "block";
    setTimeout(() => message.style.display = "", 2000);
}
