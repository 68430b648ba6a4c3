// Stand-in for the blob service that the pages' data lives in, and the site's web server.
// GET /blob/<pk>/<rk> answers {result, msg, content} (a refusal for a blob that doesn't exist),
// POST /blob/<pk>/<rk> stores the body as that blob, /data/<pk>/<name> serves a stored file
// (background.jpg); /lib/ serves jquery, jquery-ui and the rotate plugin stand-in; the rest is site/.
// Settings: PORT (8080; 0 takes a free port) and DATA, the data folder (example/data).
const http = require("http"), fs = require("fs"), path = require("path");
const root = path.join(__dirname, "..");
const libs = { "jquery.js": "node_modules/jquery/dist/jquery.js", "jquery-ui.js": "node_modules/jquery-ui/dist/jquery-ui.js",
  "jquery.rotate.js": "stubs/jquery.rotate.js" };
const types = { ".js": "text/javascript", ".css": "text/css", ".html": "text/html", ".jpg": "image/jpeg" };

module.exports = (port, data) => http.createServer((req, res) => {
  const url = path.normalize(decodeURIComponent(new URL(req.url, "http://h").pathname));
  const [, top, ...rest] = url.split("/");
  const answer = o => res.writeHead(200, { "Content-Type": "application/json" }).end(JSON.stringify(o));
  if (top === "blob" && req.method === "POST") {
    const body = [];
    return req.on("data", c => body.push(c)).on("end", () => {
      fs.mkdirSync(path.join(data, rest[0]), { recursive: true });
      fs.writeFileSync(path.join(data, ...rest), Buffer.concat(body));
      answer({ result: true });
    });
  }
  if (top === "blob") return fs.readFile(path.join(data, ...rest), "utf8", (err, content) =>
    answer(err ? { result: false, msg: "no such blob" } : { result: true, msg: "", content }));
  const file = top === "data" ? path.join(data, ...rest) : top === "lib" ? path.join(root, libs[rest[0]] || "-")
    : path.join(root, "site", url === "/" ? "index.html" : url);
  fs.readFile(file, (err, buf) => res.writeHead(err ? 404 : 200, { "Content-Type": types[path.extname(file)] || "text/plain" })
    .end(err ? "not found" : buf));
}).listen(port, "127.0.0.1");

if (require.main === module) {
  const server = module.exports(+(process.env.PORT || 8080), path.resolve(process.env.DATA || path.join(root, "example/data")));
  server.on("listening", () => console.log(`http://127.0.0.1:${server.address().port}/?pk=demo&rk=home`));
}
