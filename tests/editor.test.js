const { test } = require("node:test");
const assert = require("assert");
const { open, gig, blob, file, saved } = require("./helper");

test("E1 edit a page: the editor makes the gigs and draws the page menu", async () => {
  const page = await open("e1", [{ gigs: { a: gig("a") } }, { gigs: {} }], "&edit");
  assert.deepEqual(await page.evaluate(() => [GigShow.Instance instanceof GigShowEdit, GigShow.Instance.Editor == GigShow.Instance,
    $("#a").data("Gig") instanceof GigEdit, $("#a").hasClass("ui-draggable"), $("#PageContent").hasClass("PageEdge"),
    $("#SlideControls option").length, $("#SlideControls button").map((i, b) => b.title).get(),
    GigShow.Instance._undoContent == GigShow.Instance.LastSaved]),
  [true, true, true, true, true, 2, ["Add a slide", "Previous slide", "Next slide", "Remove this slide", "Play", "Stop"], true]);
});

test("E2 a dragged gig keeps its new place", async () => {
  let page = await open("e2", [{ gigs: { a: gig("a") } }], "&edit");
  const box = await page.locator("#a").boundingBox();
  await page.mouse.move(box.x + 5, box.y + 5);
  await page.mouse.down();
  await saved(page, async () => { await page.mouse.move(box.x + 55, box.y + 45, { steps: 5 }); await page.mouse.up(); });
  const gd = blob("e2")[0].gigs.a;
  assert.deepEqual([gd.pos, gd.off.Left - box.x, gd.off.Top - box.y], [{ Left: 60, Top: 60 }, 50, 40]);
  page = await open("e2", null, "&edit");
  assert.deepEqual(await page.evaluate(() => [$("#a").css("left"), $("#a").css("top")]), ["60px", "60px"]);
});

test("E3 add a slide: shown, in the menu and saved", async () => {
  const page = await open("e3", [{ slide: 0, gigs: { a: gig("a") } }], "&edit");
  await saved(page, () => page.click("[title='Add a slide']"));
  assert.deepEqual(await page.evaluate(() => [GigShow.Instance.Slide, $(".Gig").length, $("#SlideControls select").val()]), [1, 0, "1"]);
  assert.deepEqual(blob("e3").map(s => [s.slide, Object.keys(s.gigs)]), [[0, ["a"]], [1, []]]);
});

test("E4 remove a slide: Cancel keeps it, OK removes and renumbers, removing the last leaves a blank slide", async () => {
  const page = await open("e4", [0, 1, 2].map(n => ({ slide: n, gigs: { ["s" + n]: gig("s" + n) } })), "&edit");
  const answers = [false, true, true, true];
  page.on("dialog", d => assert.equal(d.message(), "Delete this slide for sure?") || (answers.shift() ? d.accept() : d.dismiss()));
  await page.click("[title='Next slide']");
  await page.click("[title='Remove this slide']");
  assert.equal(await page.evaluate(() => GigShow.Instance.Slides.length), 3);
  await saved(page, () => page.click("[title='Remove this slide']"));
  assert.deepEqual(await page.evaluate(() => [GigShow.Instance.Slide, $(".Gig").attr("id")]), [0, "s0"]);
  assert.deepEqual(blob("e4").map(s => [s.slide, Object.keys(s.gigs)]), [[0, ["s0"]], [1, ["s2"]]]);
  await saved(page, () => page.click("[title='Remove this slide']"));
  await saved(page, () => page.click("[title='Remove this slide']"));
  assert.deepEqual(blob("e4").map(s => [s.slide, Object.keys(s.gigs)]), [[0, []]]);
});

test("E5 publish the page as rendered, this slide or slide n", async () => {
  const page = await open("e5", [{ gigs: { a: gig("a") } }, { gigs: { b: gig("b") } }], "&edit");
  await saved(page, () => page.evaluate(() => GigShow.PublishThisPagePx()));
  assert.match(file("e5.html"), /^<div id="PageCss".*id="a"/);
  await saved(page, () => page.evaluate(() => GigShow.PublishPagePx(1)));
  assert.match(file("e5.html"), /id="b"/);
  assert.ok(await page.evaluate(() => ThemeBase.Publishing));
});
