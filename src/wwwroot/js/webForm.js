// The web form's share link: Copy link puts it on the clipboard.
export function copyText(text) {
    return navigator.clipboard.writeText(text);
}
