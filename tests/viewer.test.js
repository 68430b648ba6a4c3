const { test } = require("node:test");
const assert = require("assert");
const { open, gig } = require("./helper");

test("V1 shows a page: slide 0 restored, gigs placed, page revealed", async () => {
  const page = await open("v1", [{ style: ".k { color: red; }", hasBackground: true, gigs: {
    a: gig("a", { type: "TextItem", classNames: "k", attributes: { title: "T" }, tilt: 5, css: { "border-radius": "6px" } }),
    b: gig("b", { type: "Button", html: "<button>B</button>", hasHeight: true, off: { Top: 500 },
      css: { "border-width": "2px", "padding-left": "3px", "padding-right": "5px", "padding-top": "1px" } }) } }, { gigs: {} }]);
  assert.deepEqual(await page.evaluate(() => {
    const a = $("#a"), b = $("#b button");
    return [$("head style").text(), $("#PageCss").is(":visible"), $("#PageCss").css("background-image"), $("body").css("background-color"),
      a.attr("style"), a.attr("class"), a.attr("title"), a.data("gigType"), $(".GigC", a).text(), $(".GigC", a).css("border-radius"),
      $("#b").css("height"), b.css("width"), b.css("height"), b.css("border-radius"), $("#PageGigs").height()];
  }), [".k { color: red; }", true, `url("${new URL(page.url()).origin}/data/t/background.jpg")`, "rgb(255, 255, 255)",
    "position: absolute; top: 20px; left: 10px; width: 100px; border-radius: 6px; transform: rotate(5deg);", "Gig k", "T", "TextItem", "a", "6px",
    "30px", "88px", "25px", "0px", 520]);
});

test("V2 a page whose blob can't be read shows one blank slide; invalid credentials asks for them", async () => {
  let page = await open("none");
  assert.deepEqual(await page.evaluate(() => [GigShow.Instance.Slides.length, $("#PageGigs").children().length, window.asked]), [1, 0, undefined]);
  page = await open("cred", null, "", p => p.route("**/blob/t/cred", r => r.fulfill({ json: { result: false, msg: "invalid credentials" } }))
    .then(() => p.addInitScript(() => document.onAskCredentials = () => window.asked = true)));
  assert.deepEqual(await page.evaluate(() => [GigShow.Instance.Slides.length, window.asked]), [1, true]);
});

test("V3 gig content: html, a gig class, and the error text of an invalid or unknown class", async () => {
  const page = await open("v3", [{ gigs: { a: gig("a", { html: "<gigclass: Made />" }), b: gig("b", { html: "<gigclass: 1bad />" }),
    c: gig("c", { html: "<gigclass: NoSuch />" }), d: gig("d", { html: "<em>plain</em>" }) } }], "",
    p => p.addInitScript(() => window.Made = class { Content() { return $("<b>made</b>"); } }));
  assert.deepEqual(await page.evaluate(() => ["a", "b", "c", "d"].map(i => $("#" + i).html())), ["<b>made</b>",
    "<div>Error: Invalid gig class name: 1bad</div>", "<div>ReferenceError: NoSuch is not defined</div>", "<em>plain</em>"]);
});

test("V4 navigate slides: next and previous wrap round, the select changes the slide and follows it", async () => {
  const page = await open("v4", [0, 1, 2].map(n => ({ hasBackground: n == 2, gigs: { ["s" + n]: gig("s" + n) } })), "&edit");
  const at = () => page.evaluate(() => [GigShow.Instance.Slide, $("#PageGigs .Gig").attr("id"), $("#SlideControls select").val()]);
  await page.click("[title='Previous slide']");
  assert.deepEqual(await at(), [2, "s2", "2"]);
  await page.click("[title='Next slide']");
  assert.deepEqual(await at(), [0, "s0", "0"]);
  assert.equal(await page.evaluate(() => $("#PageCss").css("background-image")), "none");
  await page.selectOption("#SlideControls select", { index: 1 });
  assert.deepEqual(await at(), [1, "s1", "1"]);
  await page.evaluate(() => GigShow.Instance.NextSlide());
  await page.waitForFunction(() => GigShow.Instance.Slide == 2);
  assert.deepEqual(await at(), [2, "s2", "2"]);
});

test("V5 play steps the slides at their interval, stop and destroy end it", async () => {
  const page = await open("v5", [{ interval: 1000, gigs: {} }, { interval: 0, gigs: {} }]);
  await page.click("text=Play");
  await page.waitForFunction(() => GigShow.Instance.Slide == 1);
  assert.equal(await page.evaluate(() => GigShow.Instance.CurrentSlide.interval), 5000);
  await page.click("text=Stop");
  await page.evaluate(() => { GigShow.Instance.PlaySlidesEv(); GigShow.Instance.Destroy(); });
  await page.waitForTimeout(1300);
  assert.deepEqual(await page.evaluate(() => GigShow.Instance.Slide), 1);
});

const act = p => p.route("**/act.js*", r => r.fulfill({ body: "window.atLoad = $('.Gig').length; function built() { window.atBuild = $('.Gig').length; }" }))
  .then(() => p.addInitScript(() => sessionStorage.getItem("n") || sessionStorage.setItem("n", sessionStorage.setItem("PageAction", "window.acted = (window.acted || 0) + 1"))));
test("V6 on an active page the slide's libraries load before its gigs, its build runs after, the page action once", async () => {
  const slides = [{ load: "/act.js", build: "built", gigs: { a: gig("a") } }, { gigs: {} }];
  let page = await open("v6", slides, "&admin", act);
  await page.waitForFunction(() => window.acted);
  await page.click("text=Next");
  await page.waitForTimeout(50);
  assert.deepEqual(await page.evaluate(() => [atLoad, atBuild, acted, sessionStorage.getItem("PageAction")]), [0, 1, 1, null]);
  page = await open("v6", null, "", act);
  await page.waitForTimeout(50);
  assert.deepEqual(await page.evaluate(() => [window.atLoad, window.atBuild]), [undefined, undefined]);
});

test("V7 background colour: html white behind a partial colour, body as tall as the document", async () => {
  const page = await open("v7", [{ gigs: {} }]);
  const bg = c => page.evaluate(c => { const h = $(document).height(); GigShow.Instance.SetBackgroundColor(c);
    return [$("html").css("background-color"), $("body").css("background-color"), $("body").height() == h]; }, c);
  assert.deepEqual(await bg("rgba(0, 0, 255, 0.5)"), ["rgb(255, 255, 255)", "rgba(0, 0, 255, 0.5)", true]);
  assert.deepEqual(await bg("rgb(0, 128, 0)"), ["rgba(0, 0, 0, 0)", "rgb(0, 128, 0)", true]);
});

test("V8 GetTilts gives the tilted gigs of the current slide", async () => {
  const page = await open("v8", [{ gigs: { a: gig("a", { tilt: 10 }), b: gig("b") } }]);
  assert.deepEqual(await page.evaluate(() => GigShow.GetTilts()), { a: 10 });
});

test("V9 CuratingOff stores false and reloads the page", async () => {
  const page = await open("v9", [{ gigs: {} }]);
  await Promise.all([page.waitForEvent("load"), page.evaluate(() => GigShow.Instance.CuratingOff())]);
  assert.equal(await page.evaluate(() => localStorage.getItem("Curating")), "false");
});

test("V10 the Gig calls and GigElById, GigElBySelect", async () => {
  const page = await open("v10", [{ gigs: {} }]);
  assert.deepEqual(await page.evaluate(() => {
    const g = new Gig().FromHtml("<i>x</i>").AddClass("c").AddAttr({ title: "t" }).AddCss({ color: "red" }).AddType("Button")
      .AddHasHeight(true).SetId("z").Dim(50).AppendTo($("#PageGigs"))
      .Pos({ my: "left top", at: "left+7 top+9", of: "#PageGigs" }).AddTilt(3);
    const h = new Gig().FromElement($("<span>y</span>")).Dim(20, 30).AppendTo("#PageGigs");
    return [g.Element.prop("outerHTML"), g.Element.data("gigHasHeight"), g.Element[0].tilt, h.Content.text(),
      h.Element.height(), GigShow.GigElById("z")[0] == g.Element[0], GigShow.GigElById("#z").length, GigShow.GigElBySelect("span").length];
  }), ['<div class="Gig c" id="z" title="t" style="color: rgb(255, 0, 0); width: 50px; top: 9px; left: 7px; transform: rotate(3deg);"><i>x</i></div>',
    true, 3, "y", 30, true, 1, 1]);
});
