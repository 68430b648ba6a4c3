// Starts the blob service stand-in on a free port with a data folder of its own, and headless chromium.
const { before, after } = require("node:test");
const { chromium } = require("playwright-core");
const fs = require("fs"), os = require("os"), path = require("path");
const data = fs.mkdtempSync(path.join(os.tmpdir(), "gigs-"));
let browser, server;
before(async () => {
  server = require("../stubs/blobserver")(0, data);
  browser = await chromium.launch({ executablePath: "/usr/bin/chromium" });
});
after(() => Promise.all([browser.close(), server.close()]));

exports.file = name => fs.readFileSync(path.join(data, "t", name), "utf8");
exports.blob = rk => JSON.parse(exports.file(rk));
exports.gig = (id, more) => ({ id, html: `<p>${id}</p>`, selecTo: "#PageGigs", pos: { Left: 10, Top: 20 },
  off: { Left: 0, Top: 0 }, dim: { width: 100, height: 30 }, ...more });
// Stores slides as page t/rk, opens the page (query: more options; prep(page) runs first), waits until it is done.
exports.open = async (rk, slides, query = "", prep) => {
  if (slides) fs.mkdirSync(path.join(data, "t"), { recursive: true }), fs.writeFileSync(path.join(data, "t", rk), JSON.stringify(slides));
  const page = await browser.newPage();
  if (prep) await prep(page);
  await page.goto(`http://127.0.0.1:${server.address().port}/?pk=t&rk=${rk}${query}`);
  await page.waitForFunction(() => window.ThemeYoshi && ThemeYoshi.PageDone);
  return page;
};
// Runs act and waits until the page has stored a blob.
exports.saved = (page, act) => Promise.all([page.waitForResponse(r => r.request().method() == "POST"), act()]);
