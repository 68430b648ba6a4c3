// Stand-in for the image-rotate jQuery plugin: $(el).rotate({angle}) turns the element by CSS.
jQuery.fn.rotate = function (o) { return this.css("transform", "rotate(" + o.angle + "deg)"); };
