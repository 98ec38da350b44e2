// Stand-in for the widget library's client-side diagram and symbol palette widgets, whose scripts
// its maker sells: draws the model that the page holds as plain SVG and calls the page's functions
// that the model names for each event.
(() => {
  const make = (tag, attributes, parent) => {
    const element = parent.appendChild(document.createElementNS("http://www.w3.org/2000/svg", tag));
    for (const key in attributes) element.setAttribute(key, attributes[key]);
    return element;
  };

  // Centred lines of text, split at "\n".
  const drawText = (parent, text, x, y, fill) => {
    const lines = text.split("\n"), element = make("text", { x, y, fill, "text-anchor": "middle", "dominant-baseline": "middle", "font-size": 12 }, parent);
    lines.forEach((line, i) => make("tspan", { x, dy: (i ? 1.2 : -0.6 * (lines.length - 1)) + "em" }, element).textContent = line);
    return element;
  };

  // A node's image, its pathData scaled to the box, or a rectangle with its textBlock's text.
  const drawShape = (parent, node, x, y, width, height) => {
    const style = { fill: node.fillColor || "transparent", stroke: node.borderColor || "none", "vector-effect": "non-scaling-stroke" };
    if (node.type === "Image") return make("image", { href: node.source, x, y, width, height }, parent);
    if (node.shape !== "Path") {
      make("rect", { x, y, width, height, ...style }, parent);
      return node.textBlock && drawText(parent, node.textBlock.text, x + width / 2, y + height / 2, "black");
    }
    const path = make("path", { d: node.pathData, ...style }, parent), box = path.getBBox();
    path.setAttribute("transform", `translate(${x},${y}) scale(${width / box.width},${height / box.height}) translate(${-box.x},${-box.y})`);
  };

  const bounds = nodes => {
    const x = Math.min(...nodes.map(n => n.offsetX - n.width / 2)), y = Math.min(...nodes.map(n => n.offsetY - n.height / 2));
    return { x, y, width: Math.max(...nodes.map(n => n.offsetX + n.width / 2)) - x, height: Math.max(...nodes.map(n => n.offsetY + n.height / 2)) - y };
  };

  window.drawDiagram = (id, model) => {
    const host = document.getElementById(id), svg = make("svg", {}, host), page = model.pageSettings, snap = model.snapSettings;
    let selected = null, action = null;
    const named = (list, name) => list.find(item => item.name === name);
    // A group stands for its children.
    const members = item => item.children ? item.children.map(name => named(model.nodes, name)) : [item];
    const raise = (event, args) => window[model[event]] && window[model[event]](args);
    const point = e => { const r = svg.getBoundingClientRect(); return { x: e.clientX - r.left, y: e.clientY - r.top }; };
    const snapped = (value, { snapInterval: [interval] }) => snap.snapConstraints === "SnapToLines" && interval ? Math.round(value / interval) * interval : value;

    // A port's offset is a fraction of its node's width and height from the top-left corner.
    const portPoint = (nodeName, portName) => {
      const node = named(model.nodes, nodeName), offset = named(node.ports, portName).offset;
      return { x: node.offsetX + (offset.x - 0.5) * node.width, y: node.offsetY + (offset.y - 0.5) * node.height, vertical: offset.y === 0 || offset.y === 1 };
    };

    const drawArrow = (parent, decorator, from, tip) => {
      if (decorator.shape !== "Arrow") return;
      const length = Math.hypot(tip.x - from.x, tip.y - from.y), ux = (tip.x - from.x) / length, uy = (tip.y - from.y) / length;
      const x = tip.x - ux * decorator.width, y = tip.y - uy * decorator.width, half = decorator.height / 2;
      make("polygon", { points: [tip.x, tip.y, x - uy * half, y + ux * half, x + uy * half, y - ux * half].join(" ") }, parent);
    };

    const drawNode = node => {
      if (node.children) return;
      const g = make("g", { "data-node": node.name }, svg);
      drawShape(g, node, node.offsetX - node.width / 2, node.offsetY - node.height / 2, node.width, node.height);
      // A label is centred in the node less its margin.
      node.labels.forEach(({ text, margin, fontColor }) => {
        const { left = 0, top = 0, right = 0, bottom = 0 } = margin || {};
        drawText(g, text, node.offsetX + (left - right) / 2, node.offsetY + (top - bottom) / 2, fontColor || "black");
      });
      if (model.showTooltip) make("title", {}, g).textContent = node.name;
    };

    // Orthogonal: straight where the ends line up, else bent so that each end leaves its port across the node's side.
    const drawConnector = connector => {
      const s = portPoint(connector.sourceNode, connector.sourcePort), t = portPoint(connector.targetNode, connector.targetPort);
      const x = (s.x + t.x) / 2, y = (s.y + t.y) / 2;
      const bends = s.vertical !== t.vertical ? [t.vertical ? { x: t.x, y: s.y } : { x: s.x, y: t.y }]
        : s.vertical ? [{ x: s.x, y }, { x: t.x, y }] : [{ x, y: s.y }, { x, y: t.y }];
      const points = s.x === t.x || s.y === t.y ? [s, t] : [s, ...bends, t], line = points.map(p => p.x + "," + p.y).join(" ");
      const g = make("g", { "data-connector": connector.name }, svg);
      const drawn = make("polyline", { points: line, fill: "none", stroke: connector === selected ? "#1e90ff" : "black", "stroke-width": connector.lineWidth }, g);
      make("polyline", { points: line, fill: "none", stroke: "transparent", "stroke-width": 10 }, g);
      drawArrow(g, connector.sourceDecorator, points[1], s);
      drawArrow(g, connector.targetDecorator, points[points.length - 2], t);
      const middle = drawn.getPointAtLength(drawn.getTotalLength() / 2);
      connector.labels.forEach(label => {
        const text = drawText(g, label.text, middle.x, middle.y, label.fontColor || "black"), box = text.getBBox();
        g.insertBefore(make("rect", { x: box.x - 2, y: box.y, width: box.width + 4, height: box.height, fill: label.fillColor || "none" }, g), text);
      });
    };

    const redraw = () => {
      // With multiplePage the page grows by whole pages to hold every node.
      const used = bounds([...model.nodes, { offsetX: 0, offsetY: 0, width: 0, height: 0 }]);
      const pages = (size, end) => page.multiplePage ? size * Math.max(1, Math.ceil(end / size)) : size;
      svg.setAttribute("width", pages(page.pageWidth, used.x + used.width));
      svg.setAttribute("height", pages(page.pageHeight, used.y + used.height));
      svg.textContent = "";
      model.nodes.forEach(drawNode);
      model.connectors.forEach(drawConnector);
      if (!selected || selected.sourceNode) return;
      const { x, y, width, height } = bounds(members(selected));
      make("rect", { x, y, width, height, fill: "none", stroke: "#1e90ff", "stroke-dasharray": 4 }, svg);
      if (!selected.children) make("rect", { x: x + width - 4, y: y + height - 4, width: 8, height: 8, fill: "#1e90ff", "data-handle": 1 }, svg);
    };

    const edit = node => {
      const label = node.textBlock || node.labels[0], text = label && prompt("Text", label.text);
      if (text == null) return;
      label.text = text;
      redraw();
      raise("textChange", { element: node, text });
    };

    const remove = (list, element, event) => {
      list.splice(list.indexOf(element), 1);
      raise(event, { element, changeType: "Remove" });
    };

    svg.addEventListener("mousedown", e => {
      const target = e.target.closest("[data-node],[data-connector],[data-handle]"), p = point(e);
      if (!target) return;
      if (target.dataset.handle) return action = { resize: bounds([selected]) };
      let item = target.dataset.node ? named(model.nodes, target.dataset.node) : named(model.connectors, target.dataset.connector);
      if (e.detail === 2 && target.dataset.node) return edit(item);
      item = named(model.nodes, item.parent) || item;
      raise("click", { element: item });
      if (item !== selected) {
        selected = item;
        redraw();
        raise("selectionChange", { element: item });
      }
      if (!item.sourceNode) action = { x: p.x, y: p.y, start: members(item).map(node => ({ node, x: node.offsetX, y: node.offsetY })) };
    });

    document.addEventListener("mousemove", e => {
      if (!action) return;
      const p = point(e), node = selected, from = action.resize;
      if (from) {
        node.width = Math.max(10, p.x - from.x);
        node.height = Math.max(10, p.y - from.y);
        node.offsetX = from.x + node.width / 2;
        node.offsetY = from.y + node.height / 2;
        redraw();
        return raise("sizeChange", { element: node, width: node.width, height: node.height });
      }
      // The first member snaps to the gridlines and the others keep their places beside it.
      const lead = action.start[0];
      const dx = snapped(lead.x + p.x - action.x, snap.verticalGridlines) - lead.x, dy = snapped(lead.y + p.y - action.y, snap.horizontalGridlines) - lead.y;
      action.start.forEach(s => { s.node.offsetX = s.x + dx; s.node.offsetY = s.y + dy; });
      redraw();
      const box = bounds(members(node));
      raise("drag", { element: node, offsetX: box.x + box.width / 2, offsetY: box.y + box.height / 2 });
    });
    document.addEventListener("mouseup", () => action = null);

    document.addEventListener("keydown", e => {
      if (e.key !== "Delete" || !selected) return;
      const item = selected;
      selected = null;
      // A node goes with the connectors that end on it, a group with its children.
      const nodes = item.sourceNode ? [] : item.children ? [...members(item), item] : [item];
      model.connectors.filter(c => c === item || nodes.some(n => c.sourceNode === n.name || c.targetNode === n.name))
        .forEach(c => remove(model.connectors, c, "connectorCollectionChange"));
      nodes.forEach(n => remove(model.nodes, n, "nodeCollectionChange"));
      redraw();
    });

    // Used by the palette that names this diagram.
    host.diagram = {
      raise,
      drop: (item, e) => {
        const { x, y } = point(e), node = JSON.parse(JSON.stringify(item));
        let i = 1;
        while (named(model.nodes, item.name + i)) i++;
        Object.assign(node, { name: item.name + i, offsetX: x, offsetY: y });
        model.nodes.push(node);
        redraw();
        raise("drop", { element: node, offsetX: x, offsetY: y });
        raise("nodeCollectionChange", { element: node, changeType: "Insert" });
      }
    };
    redraw();
  };

  window.drawPalette = (id, settings) => {
    const host = document.getElementById(id), diagram = () => document.getElementById(settings.diagramId);
    let drag = null;
    Object.assign(host.style, { width: settings.width, height: settings.height, overflow: "auto" });
    // The preview lets the pointer through, so the element under it is the diagram's own.
    const over = e => diagram().contains(document.elementFromPoint(e.clientX, e.clientY));
    const move = e => {
      Object.assign(drag.preview.style, { left: e.clientX - settings.previewWidth / 2 + "px", top: e.clientY - settings.previewHeight / 2 + "px" });
      if (over(e) && !drag.inside) diagram().diagram.raise("dragEnter", { element: drag.item });
      drag.inside = over(e);
    };
    const drawItem = (parent, item, width, height) => drawShape(make("svg", { width, height }, parent), item, 1, 1, width - 2, height - 2);
    const add = (parent, className) => Object.assign(parent.appendChild(document.createElement("div")), { className });

    settings.palettes.forEach(palette => {
      add(host, "palette-header").textContent = palette.name;
      const items = add(host, "");
      palette.items.forEach(item => {
        const cell = add(items, "palette-item");
        drawItem(cell, item, settings.paletteItemWidth, settings.paletteItemHeight);
        if (settings.showPaletteItemText) cell.append(item.name);
        cell.onmousedown = e => {
          e.preventDefault();
          drag = { item, preview: add(document.body, "") };
          drag.preview.style.cssText = "position:fixed;pointer-events:none;opacity:0.6";
          drawItem(drag.preview, item, settings.previewWidth, settings.previewHeight);
          move(e);
        };
      });
      // Hidden once drawn: a path is measured to be scaled.
      items.hidden = palette.name !== settings.selectedPaletteName;
    });

    document.addEventListener("mousemove", e => drag && move(e));
    document.addEventListener("mouseup", e => {
      if (!drag) return;
      drag.preview.remove();
      if (over(e)) diagram().diagram.drop(drag.item, e);
      drag = null;
    });
  };
})();
