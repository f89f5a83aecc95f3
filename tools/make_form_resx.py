"""Writes the .resx of every form and control built with ComponentResourceManager (called by make_resx.py).

For each class that InitializeComponent reads resources for (ComponentResourceManager(typeof(X))):
every name it applies (ApplyResources(control, "name")) gets the keys a visible layout needs: a caption
(.Text, from the control's name), a .Size and a .Location that keep it clear of its siblings inside its
parent (children are stacked in rows, a label beside the box it names, in the order the code creates
them; a column wraps when it grows too tall; containers are sized to hold their children), and a
.TabIndex; every key read with GetString/GetObject (.Items, .ToolTip, ..., $this.Icon, error icon
alignments, list view items, image list streams) gets a value of the type its caller casts to."""
import base64, os, re, subprocess, sys, tempfile
from resxlib import ROOT, read, part_files, words, write_resx

PARTS = {'Core': ['Core'], 'EvteNo': ['EvteNo'], 'ObroNex': ['ObroNex'], 'ExportDataFileUI': ['ExportDataFileUI']}

# ---------------------------------------------------------------- control kinds
CAPTIONED = {'Label', 'LinkLabel', 'Button', 'CheckBox', 'RadioButton', 'GroupBox', 'TabPage', 'UltraButton',
             'UltraLabel', 'UltraCheckEditor', 'UltraGroupBox', 'UltraRadioButton'}
INPUTS = {'TextBox', 'ComboBox', 'NumericUpDown', 'MaskedTextBox', 'DateTimePicker', 'CueTextBox', 'UltraTextEditor',
          'UltraComboEditor', 'UltraNumericEditor', 'UltraCombo', 'ColorComboBox', 'DomainUpDown',
          'UltraMaskedEdit', 'UltraCurrencyEditor', 'UltraFormattedTextEditor'}
LABELS = {'Label', 'LinkLabel', 'UltraLabel'}
TOGGLES = {'CheckBox', 'RadioButton', 'UltraCheckEditor', 'UltraRadioButton'}
CONTAINERS = {'GroupBox', 'Panel', 'TabPage', 'FlowLayoutPanel', 'UltraGroupBox', 'UltraPanel', 'UserControl',
              'SplitterPanel', '$this'}
BIG = {'ListView', 'ListBox', 'CheckedListBox', 'TreeView', 'DataGridView', 'DataGrid', 'RichTextBox', 'UltraGrid',
       'UltraTree', 'UltraListView', 'ModUltraTree', 'WebBrowser', 'PropertyGrid'}
# created in InitializeComponent but no control placed in a parent: no layout keys
NOLAYOUT = {'ColumnHeader', 'DataGridViewTextBoxColumn', 'DataGridViewComboBoxColumn', 'DataGridViewCheckBoxColumn',
            'DataGridViewButtonColumn', 'DataGridViewColumn', 'ToolStripMenuItem', 'ToolStripButton',
            'ToolStripSeparator', 'ToolStripLabel', 'ToolStripStatusLabel', 'ToolStripDropDownButton',
            'ToolStripComboBox', 'ToolStripTextBox', 'MenuItem', 'ToolTip', 'ErrorProvider', 'ImageList',
            'HelpProvider', 'Timer', 'ContextMenuStrip', 'ContextMenu', 'BindingSource', 'PrintDocument',
            'FolderBrowserDialog', 'SaveFileDialog', 'OpenFileDialog', 'UltraToolbarsManager', 'UltraDockManager',
            'UltraToolTipManager', 'UltraDataSource', 'Appearance', 'Container', 'DataGridViewCellStyle',
            'ValueList', 'ValueListItem', 'ButtonTool', 'StateButtonTool', 'PopupMenuTool', 'ComboBoxTool',
            'UltraToolbar', 'DockAreaPane', 'DockableControlPane', 'UltraGridColumn', 'UltraGridBand',
            'PrintPreviewDialog', 'PageSetupDialog', 'PrintDialog', 'ColorDialog', 'FontDialog'}
DOCKING = {'UltraToolbarsDockArea', 'WindowDockingArea', 'DockableWindow', 'AutoHideControl', 'UnpinnedTabArea',
           'StatusStrip', 'MenuStrip', 'ToolStrip', 'Splitter', 'UltraStatusBar'}

PREFIXES = ['lbl', 'grpbox', 'grpBox', 'txtbox', 'txtBox', 'chkbox', 'cb', 'tb', 'tx', 'cbo', 'nud', 'label', 'Label', 'txt', 'text', 'Text', 'chk', 'checkBox', 'CheckBox', 'chkBox', 'ChkBox',
            'rb', 'radioButton', 'RadioButton', 'radioBtn', 'RadioBtn', 'optBtn', 'OptBtn', 'OptnBtn', 'opt', 'btn',
            'button', 'Button', 'Btn', 'grp', 'groupBox', 'GroupBox', 'grpBox', 'GrpBox', 'Grp', 'cmb', 'combo',
            'Combo', 'comboBox', 'ComboBox', 'CmbBox', 'Cmb', 'tab', 'tabPage', 'TabPage', 'lst', 'list', 'listView',
            'ListView', 'listBox', 'ListBox', 'pnl', 'panel', 'Panel', 'Lbl', 'Txt', 'TxtBox', 'txtBox', 'textBox',
            'TextBox', 'Chk', 'Opt', 'col', 'column', 'Column', 'columnHeader', 'ColumnHeader', 'ultra', 'Ultra']

# Items a combo box's code reads by position or by text (other lists take texts made from their names).
ITEMS = {
    'm_comboElement': ['Residue', 'N-terminus', 'C-terminus'],
    'm_DelimiterCmbBox': [',', ';', 'SPACE', 'TAB'],
    'm_comboBoxChromatogram': ['TIC', 'DAD1', 'VWD1', 'MWD1', 'FLD1', 'ADC1'],
}
# The 141 named web colours (System.Drawing.KnownColor from Transparent to YellowGreen): the colour combo
# boxes list them, once per ten.
WEB_COLORS = ('Transparent AliceBlue AntiqueWhite Aqua Aquamarine Azure Beige Bisque Black BlanchedAlmond Blue '
              'BlueViolet Brown BurlyWood CadetBlue Chartreuse Chocolate Coral CornflowerBlue Cornsilk Crimson Cyan '
              'DarkBlue DarkCyan DarkGoldenrod DarkGray DarkGreen DarkKhaki DarkMagenta DarkOliveGreen DarkOrange '
              'DarkOrchid DarkRed DarkSalmon DarkSeaGreen DarkSlateBlue DarkSlateGray DarkTurquoise DarkViolet '
              'DeepPink DeepSkyBlue DimGray DodgerBlue Firebrick FloralWhite ForestGreen Fuchsia Gainsboro GhostWhite '
              'Gold Goldenrod Gray Green GreenYellow Honeydew HotPink IndianRed Indigo Ivory Khaki Lavender '
              'LavenderBlush LawnGreen LemonChiffon LightBlue LightCoral LightCyan LightGoldenrodYellow LightGray '
              'LightGreen LightPink LightSalmon LightSeaGreen LightSkyBlue LightSlateGray LightSteelBlue LightYellow '
              'Lime LimeGreen Linen Magenta Maroon MediumAquamarine MediumBlue MediumOrchid MediumPurple '
              'MediumSeaGreen MediumSlateBlue MediumSpringGreen MediumTurquoise MediumVioletRed MidnightBlue '
              'MintCream MistyRose Moccasin NavajoWhite Navy OldLace Olive OliveDrab Orange OrangeRed Orchid '
              'PaleGoldenrod PaleGreen PaleTurquoise PaleVioletRed PapayaWhip PeachPuff Peru Pink Plum PowderBlue '
              'Purple Red RosyBrown RoyalBlue SaddleBrown Salmon SandyBrown SeaGreen SeaShell Sienna Silver SkyBlue '
              'SlateBlue SlateGray Snow SpringGreen SteelBlue Tan Teal Thistle Tomato Turquoise Violet Wheat White '
              'WhiteSmoke Yellow YellowGreen').split()

CHAR_W = 7
MAX_H = 460
# Forms whose layout was set by hand (a label beside the box it names where the code creates them in
# another order; the report options' group boxes one under the other, as the code moves them): the places
# and sizes in their .resx are kept when it is written again.
KEEP_LAYOUT = {'FormulaCalculatorParamsControl', 'PrintQualReportOptionsUI'}
KEPT = re.compile(r'<data name="([^"]+\.(?:Location|Size|ClientSize))" type="System\.Drawing\.(Point|Size),[^"]*"><value>([^<]*)</value>')


SUFFIXES = ['GroupBox', 'GrpBox', 'Label', 'Lbl', 'Button', 'Btn', 'CheckBox', 'ChkBox', 'TextBox', 'TxtBox',
            'ComboBox', 'CmbBox', 'Panel', 'RadioButton', 'RadioBtn', 'ListView', 'ListBox']
CODE_TEXTS = {       # (class, control) -> the text the class's code (or its comments) gives the control
    ('LogForm', 'button1'): 'Run',          # runs the log as a script
    ('LogForm', 'button2'): 'Debug',        # runs it in debug mode
}
BASES = {}          # class -> the class it derives from
FIELDS = {}         # (class, field) -> declared type


def browse(name):
    """A button that picks a file or folder for the box before it."""
    return 'rowse' in name


def caption(name, cls=None):
    """The caption the class's code gives a control, else one made from its name:
    m_CheckBoxLimitMaxPeaks -> 'Limit max peaks'."""
    if (cls, name) in CODE_TEXTS:
        return CODE_TEXTS[(cls, name)]
    base = re.sub(r'^(m_|_)+', '', name.split('.')[-1])
    if base.startswith('frm') and base[3:4].isupper():
        base = base[3:]
    for sfx in SUFFIXES:
        if base.endswith(sfx) and len(base) > len(sfx) and not base[:-len(sfx)].endswith('_'):
            base = base[:-len(sfx)]
            break
    changed = True
    while changed:
        changed = False
        for p in sorted(PREFIXES, key=len, reverse=True):
            if base.startswith(p) and len(base) > len(p) and (base[len(p)].isupper() or base[len(p)] in '_0123456789'):
                base = base[len(p):].lstrip('_')
                changed = True
                break
    ws = []
    for w in words(base.replace('_', ' ')):
        if w.isdigit() and ws and ws[-1].isupper() and len(ws[-1]) <= 3:
            ws[-1] += w             # C13, MS2
        elif not w.isdigit():
            ws.append(w)
    if not ws:
        ws = words(name.split('.')[-1].lstrip('m_')) or [name]
    out = []
    for i, w in enumerate(ws):
        if i > 0 and w[0].isupper() and w[1:].islower():
            w = w.lower()
        elif i == 0:
            w = w[0].upper() + w[1:]
        out.append(w)
    return ' '.join(out)


# ---------------------------------------------------------------- reading the code
def strip_comments(src):
    src = re.sub(r'/\*.*?\*/', lambda m: '\n' * m.group(0).count('\n'), src, flags=re.S)
    return re.sub(r'//[^\n]*', '', src)


def namespaces_at(src):
    """[(position, namespace)] for every class declaration in src."""
    s = strip_comments(src)
    out, stack, depth = [], [], 0
    pending = None
    for m in re.finditer(r'\bnamespace\s+([\w.]+)\s*(;|\{)|\b(?:class|struct)\s+(\w+)(?:\s*<[^>]*>)?(?:\s*:\s*([\w.]+))?|[{}]', s):
        tok = m.group(0)
        if m.group(1):
            if m.group(2) == ';':
                stack.append((m.group(1), -1))
            else:
                depth += 1
                stack.append((m.group(1), depth))
        elif m.group(3):
            out.append((m.start(), m.group(3), '.'.join(n for n, d in stack)))
            if m.group(4):
                BASES.setdefault(m.group(3), m.group(4).split('.')[-1])
        elif tok == '{':
            depth += 1
        elif tok == '}':
            if stack and stack[-1][1] == depth:
                stack.pop()
            depth -= 1
    return out


def blank_strings(src):
    """src with the insides of string and char literals blanked (same length)."""
    return re.sub(r'@"(?:[^"]|"")*"|"(?:[^"\\\n]|\\.)*"|\'(?:[^\'\\\n]|\\.)*\'',
                  lambda m: m.group(0)[0] + ' ' * (len(m.group(0)) - 2) + m.group(0)[-1], src)


def enclosing_class(src, pos):
    """The innermost class whose body holds position pos."""
    s = blank_strings(src)
    best, best_start = None, -1
    for m in re.finditer(r'\b(?:class|struct)\s+(\w+)[^{;]*\{', s):
        start, depth, j = m.end() - 1, 0, m.end() - 1
        while j < len(s):
            if s[j] == '{':
                depth += 1
            elif s[j] == '}':
                depth -= 1
                if depth == 0:
                    break
            j += 1
        if start < pos < j and start > best_start:
            best, best_start = m.group(1), start
    return best


def method_body(src, pos):
    """The text of the method that holds position pos (from pos to the method's closing brace)."""
    depth = 0
    # find the start of the enclosing block: walk back to the method's opening brace
    i = pos
    d = 0
    while i > 0:
        c = src[i]
        if c == '}':
            d += 1
        elif c == '{':
            if d == 0:
                break
            d -= 1
        i -= 1
    start = i
    j = start + 1
    depth = 1
    while j < len(src) and depth:
        if src[j] == '{':
            depth += 1
        elif src[j] == '}':
            depth -= 1
        j += 1
    return src[start:j]


class Form:
    def __init__(self, cls, ns, asm, path):
        self.cls, self.ns, self.asm, self.path = cls, ns, asm, path
        self.bodies = []        # [(InitializeComponent text, True when it is this class's own)]
        self.entries = {}


def find_forms():
    forms = {}
    class_ns = {}
    for asm, parts in PARTS.items():
        for f in part_files(parts):
            src = read(f)
            for pos, cls, ns in namespaces_at(src):
                class_ns.setdefault((asm, cls), []).append((ns, f))
    for asm, parts in PARTS.items():
        for f in part_files(parts):
            src = strip_comments(read(f))
            decls = namespaces_at(src)
            for m in re.finditer(r'ComponentResourceManager\s*\(\s*typeof\s*\(\s*([\w.]+)\s*\)\s*\)', src):
                name = m.group(1)
                cls = name.split('.')[-1]
                qual = name[:-len(cls)].rstrip('.')
                cands = [(ns, p) for ns, p in class_ns.get((asm, cls), []) if not qual or ns.endswith(qual)]
                if not cands:
                    print('no class for', name, 'in', f, file=sys.stderr)
                    continue
                ns = cands[0][0]
                key = (asm, ns, cls)
                if key not in forms:
                    own = [p for n, p in cands if n == ns]
                    decl = sorted(own, key=lambda p: (p.endswith('Designer.cs'), p))[0]
                    forms[key] = Form(cls, ns, asm, os.path.join(os.path.dirname(decl), cls + '.resx'))
                forms[key].bodies.append((method_body(src, m.start()), enclosing_class(src, m.start()) == cls))
    return forms, class_ns


TEXT_SET = re.compile(r'(?<![\w.])(?:this\.)?(\w+)\.Text\s*=\s*([^;]+);')


FIELD = re.compile(r'(?:private|protected|internal|public)\s+(?:readonly\s+)?([\w.]+)\s+(\w+)\s*(?:=[^;]*)?;')


def field_types(cls, files):
    for f in files:
        for m in FIELD.finditer(strip_comments(read(f))):
            FIELDS.setdefault((cls, m.group(2)), m.group(1).split('.')[-1])


def code_texts(cls, files, texts):
    """Texts the class's own code gives its controls: a literal, or a resource it names."""
    for f in files:
        for m in TEXT_SET.finditer(strip_comments(read(f))):
            ctl, rhs = m.group(1), m.group(2).strip()
            lit = re.fullmatch(r'@?"((?:[^"\\]|\\.)*)"', rhs)
            if lit:
                text = lit.group(1).replace('\\"', '"').replace('\\n', '\n')
            else:
                res = re.fullmatch(r'(?:[\w]+\.)*(?:\w*Resources?\d*)\.(\w+)|BaseUtilities\.GetResourceString\(\s*"(\w+)"[^)]*\)', rhs)
                if not res:
                    continue
                text = texts.get(res.group(1) or res.group(2))
                if text is None:
                    continue
            CODE_TEXTS.setdefault((cls, '$this' if ctl == 'this' else ctl), text)


NEW = re.compile(r'(?:this\.)?(\w+)\s*=\s*new\s+([\w.]+)\s*\(')
APPLY = re.compile(r'resources\.ApplyResources\s*\(\s*(this(?:\.[\w.]+)?|\w+(?:\.[\w.]+)?)\s*,\s*"([^"]+)"\s*\)')
ADD = re.compile(r'(?<![\w.])(?:(\w+(?:\.[\w.]+)?)\.)?Controls\.Add\s*\(\s*(?:this\.)?(\w+)\s*[,)]')
ADDRANGE = re.compile(r'(?<![\w.])(?:(\w+(?:\.[\w.]+)?)\.)?Controls\.AddRange\s*\(\s*new\s+[\w.]+\s*\[\s*\]\s*\{([^}]*)\}')
SETPROP = re.compile(r'(?:this\.)?(\w+)\.(Location|Size|ClientSize|Dock|Multiline|Text|Orientation)\s*=\s*([^;]+);')
GETSTR = re.compile(r'resources\.GetString\s*\(\s*"([^"]+)"\s*\)')
GETOBJ = re.compile(r'(?:\(\s*\(?\s*([\w.]+)\s*\)\s*\(?\s*)?resources\.GetObject\s*\(\s*"([^"]+)"\s*\)')


def obj_name(expr):
    if expr in (None, 'this', 'base'):
        return '$this'
    return expr[len('this.'):] if expr.startswith('this.') else expr


class Layout:
    """The controls one InitializeComponent creates and places."""

    def __init__(self, body, sizes_of_classes, cls=None):
        self.cls = cls
        self.anchor, self.dock, self.multiline = {}, {}, set()
        c, self.is_form = cls, False
        while c and not self.is_form:
            self.is_form = c == 'Form'
            c = BASES.get(c)
        self.types, self.order, self.children, self.parent = {}, [], {}, {}
        self.code = {}
        self.known = sizes_of_classes
        for m in NEW.finditer(body):
            name, typ = m.group(1), m.group(2).split('.')[-1]
            if name not in self.types:
                self.types[name] = typ
                self.order.append(name)
        events = []
        for m in ADD.finditer(body):
            events.append((m.start(), obj_name(m.group(1)), m.group(2)))
        for m in ADDRANGE.finditer(body):
            for i, c in enumerate(re.findall(r'(?:this\.)?(\w+)', m.group(2))):
                events.append((m.start() + i, obj_name(m.group(1)), c))
        for _, parent, child in sorted(events):
            if child in self.parent:
                continue
            parent = re.sub(r'\.ClientArea$', '', parent)
            self.parent[child] = parent
            self.children.setdefault(parent, []).append(child)
        for m in SETPROP.finditer(body):
            self.code.setdefault(m.group(1), {})[m.group(2)] = m.group(3).strip()
        self.pos, self.size = {}, {}
        self.sized = {}
        for root in self.roots():
            self.layout(root)

    def roots(self):
        return ['$this'] + [p for p in self.children if p != '$this' and p not in self.parent]

    def kind(self, name):
        if name == '$this':
            return '$this'
        if '.' in name:                     # splitContainer1.Panel1
            return 'SplitterPanel'
        if name in self.types:
            return self.types[name]
        c = self.cls
        while c:
            if (c, name) in FIELDS:
                return FIELDS[(c, name)]
            c = BASES.get(c)
        return 'Unknown'

    def natural(self, name):
        """The size a control needs by itself (containers: to hold their children)."""
        if name in self.sized:
            return self.sized[name]
        t = self.kind(name)
        code = self.code.get(name, {})
        text = caption(name, self.cls)
        m = re.search(r'Size\s*\(\s*(\d+)\s*,\s*(\d+)\s*\)', code.get('Size', ''))
        if m and name not in self.children:
            size = (int(m.group(1)), int(m.group(2)))      # the code sizes it itself
        elif name in self.multiline:
            size = (420, 260)
        elif name in self.children or t in CONTAINERS or t in ('SplitContainer', 'TabControl'):
            size = self.layout(name)
        elif t in LABELS:
            size = (max(40, CHAR_W * len(text) + 8), 20)
        elif t in TOGGLES:
            size = (CHAR_W * len(text) + 28, 22)
        elif t in ('Button', 'UltraButton'):
            size = (max(80, CHAR_W * len(text) + 20), 25)
        elif t in ('TextBox', 'CueTextBox', 'MaskedTextBox', 'UltraTextEditor') and code.get('Multiline') == 'true':
            size = (260, 80)
        elif t in INPUTS:
            size = (120, 22)
        elif t in BIG:
            size = (280, 140)
        elif t == 'PictureBox':
            size = (32, 32)
        elif t in ('ProgressBar',):
            size = (220, 20)
        elif t in self.known:
            size = self.known[t]
        else:
            size = (280, 140)
        self.sized[name] = size
        return size

    def layout(self, parent):
        """Places the children of parent; returns the client size parent needs."""
        if parent in self.sized:
            return self.sized[parent]
        t = self.kind(parent)
        kids = sorted(self.children.get(parent, []), key=lambda c: self.order.index(c) if c in self.order else 10 ** 6)
        if t == 'TabControl':
            w = h = 0
            for page in kids:
                pw, ph = self.layout(page)
                w, h = max(w, pw), max(h, ph)
            size = (max(w, 200) + 8, max(h, 100) + 30)
            for page in kids:
                self.sized[page] = (size[0] - 8, size[1] - 30)
            self.sized[parent] = size
            return size
        if t == 'SplitContainer':
            p1 = self.layout(parent + '.Panel1')
            p2 = self.layout(parent + '.Panel2')
            vertical = 'Horizontal' not in self.code.get(parent, {}).get('Orientation', '')
            if vertical:
                size = (p1[0] + p2[0] + 4, max(p1[1], p2[1]))
                self.split = getattr(self, 'split', {})
                self.split[parent] = p1[0]
            else:
                size = (max(p1[0], p2[0]), p1[1] + p2[1] + 4)
                self.split = getattr(self, 'split', {})
                self.split[parent] = p1[1]
            self.sized[parent] = size
            return size
        flow = t == 'FlowLayoutPanel'
        top = 20 if t in ('GroupBox', 'UltraGroupBox') else (12 if t == '$this' else 8)
        left = 12 if t == '$this' else 8
        # docked children take the edges; controls the code places itself stay where it puts them
        x0, y0, fixed_bottom, fixed_right = left, top, 0, 0
        # a text box a window shows with no label beside it is the window's text (a log, a report)
        if t == '$this' and self.is_form and not any(self.kind(c) in LABELS for c in kids):
            self.multiline |= {c for c in kids if self.kind(c) in ('TextBox', 'RichTextBox')}
        placed = []
        for c in kids:
            code = self.code.get(c, {})
            dock = code.get('Dock', '')
            w, h = self.natural(c)
            if self.kind(c) in DOCKING and not dock:
                continue
            if dock:
                if dock.endswith('Top'):
                    y0 += h
                elif dock.endswith('Left'):
                    x0 += w
                continue
            if 'Location' in code:
                m = re.search(r'Point\s*\(\s*(-?\d+)\s*,\s*(-?\d+)\s*\)', code['Location'])
                if m:
                    fixed_bottom = max(fixed_bottom, int(m.group(2)) + h)
                    fixed_right = max(fixed_right, int(m.group(1)) + w)
                continue
            placed.append(c)
        y0 = max(y0, fixed_bottom + 6 if fixed_bottom else 0)
        # a lone table, list, tab control or hosted control fills its panel or group box
        if len(placed) == 1 and t in ('Panel', 'GroupBox', 'TabPage', 'SplitterPanel', 'UltraPanel', 'UltraGroupBox') and \
                (self.kind(placed[0]) in BIG or self.kind(placed[0]) in ('TabControl', 'Panel', 'SplitContainer') or
                 self.kind(placed[0]) in self.known or self.kind(placed[0]) == 'Unknown'):
            self.dock[placed[0]] = 'Fill'
        # a dialog's buttons go in a row along its bottom right; its content grows with it
        buttons = []
        if t == '$this' and self.is_form:
            buttons = [c for c in placed if self.kind(c) in ('Button', 'UltraButton') and not browse(c)]
            placed = [c for c in placed if c not in buttons]
            button_panels = [c for c in placed if self.kind(c) == 'Panel' and self.children.get(c) and
                             all(self.kind(b) in ('Button', 'UltraButton') for b in self.children[c])]
            for c in button_panels:
                self.anchor[c] = 'Bottom, Right'
            content = [c for c in placed if c not in button_panels and (c in self.multiline or (
                self.kind(c) not in LABELS and self.kind(c) not in TOGGLES and self.kind(c) not in INPUTS))]
            if len(content) == 1:
                self.anchor[content[0]] = 'Top, Bottom, Left, Right'
        # rows: a label or check box and the box it names (by name: m_CheckBoxRelArea and
        # m_TextRelArea) share a row; the rest follow in the order the code creates them, a label
        # beside the box created next to it
        stem = {c: re.sub(r'[^a-z]', '', caption(c).lower()) for c in placed}
        partner = {}
        for c in placed:
            if self.kind(c) in INPUTS:
                for l in placed:
                    if (self.kind(l) in LABELS or self.kind(l) in TOGGLES) and l not in partner and \
                            stem[l] and stem[l] == stem[c]:
                        partner[l], partner[c] = c, l
                        break
        rows, row = [], []
        for c in placed:
            k = self.kind(c)
            if browse(c) and (row or rows):
                prev = row if row else rows[-1]
                if any(self.kind(x) in INPUTS for x in prev) and len(prev) < 4:
                    prev.append(c)
                    continue
            if c in partner:
                if partner[c] in [x for r in rows for x in r] + row:
                    continue
                if row:
                    rows.append(row)
                first = c if k not in INPUTS else partner[c]
                rows.append([first, partner[first]])
                row = []
                continue
            if row:
                last = self.kind(row[-1])
                if (k in INPUTS and (last in LABELS or last in TOGGLES) and len(row) < 3) or \
                        (k in LABELS and last in INPUTS and len(row) < 3):
                    row.append(c)
                    continue
                rows.append(row)
            row = [c]
        if row:
            rows.append(row)
        if t == 'Panel' and placed and all(self.kind(c) in ('Button', 'UltraButton') for c in placed):
            rows = [placed]         # a panel of buttons holds them side by side
        # the boxes of caption-box rows line up in one column
        def paired(r):
            return len(r) >= 2 and self.kind(r[1]) in INPUTS and self.kind(r[0]) not in INPUTS and \
                (len(r) == 2 or browse(r[2]))
        cap_w = max([self.natural(r[0])[0] for r in rows if paired(r)] or [0])
        x, y, col_w, right, bottom = x0, y0, 0, x0, y0
        for row in rows:
            widths = [self.natural(c)[0] for c in row]
            if paired(row):
                widths[0] = cap_w
            rw = sum(widths) + 6 * (len(row) - 1)
            rh = max(self.natural(c)[1] for c in row)
            if y > y0 and y + rh > MAX_H:
                x, y = x + col_w + 16, y0
                col_w = 0
            cx = x
            for c, w in zip(row, widths):
                h = self.natural(c)[1]
                self.pos[c] = (cx, y + (rh - h) // 2 if h < rh else y)
                cx += w + 6
            col_w = max(col_w, rw)
            right = max(right, x + rw)
            y += rh + 6
            bottom = max(bottom, y)
        if buttons:
            bw = sum(self.natural(b)[0] for b in buttons) + 6 * (len(buttons) - 1)
            bx = max(right, x0 + bw)
            by = bottom + 6
            for b in reversed(buttons):
                w, h = self.natural(b)
                bx -= w
                self.pos[b] = (bx, by)
                self.anchor[b] = 'Bottom, Right'
                bx -= 6
                bottom = max(bottom, by + h + 6)
            right = max(right, x0 + bw)
        size = (max(right, fixed_right, 120) + left, max(bottom, fixed_bottom, 40) + (6 if not flow else 12))
        if t == '$this':
            size = (max(size[0], 200), max(size[1], 100))
        self.sized[parent] = size
        return size


def binary_objects(requests):
    """Base64 BinaryFormatter payloads made by Mono: ('item', text) -> a ListViewItem,
    ('images', n) -> an ImageListStreamer of n blank 16x16 images."""
    if not requests:
        return {}
    cs = r'''
using System; using System.Drawing; using System.IO; using System.Reflection; using System.Windows.Forms;
using System.Runtime.Serialization; using System.Runtime.Serialization.Formatters.Binary;
class P {
  static string B(object o) { MemoryStream ms = new MemoryStream(); new BinaryFormatter().Serialize(ms, o); return Convert.ToBase64String(ms.ToArray()); }
  static void Main(string[] args) {
    foreach (string line in File.ReadAllLines(args[0])) {
      string[] p = line.Split(new char[] { '\t' }, 2);
      if (p[0] == "item") { Console.WriteLine(B(new ListViewItem(p[1]))); continue; }
      // Mono writes an ImageListStreamer only from the fields deserialization fills, so fill those.
      object s = FormatterServices.GetUninitializedObject(typeof(ImageListStreamer));
      Image[] images = new Image[int.Parse(p[1])];
      for (int i = 0; i < images.Length; i++) images[i] = new Bitmap(16, 16);
      BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
      typeof(ImageListStreamer).GetField("images", f).SetValue(s, images);
      typeof(ImageListStreamer).GetField("image_size", f).SetValue(s, new Size(16, 16));
      typeof(ImageListStreamer).GetField("back_color", f).SetValue(s, Color.Transparent);
      Console.WriteLine(B(s));
    }
  }
}'''
    with tempfile.TemporaryDirectory() as d:
        open(os.path.join(d, 'p.cs'), 'w').write(cs)
        open(os.path.join(d, 'in.txt'), 'w').write('\n'.join('%s\t%s' % r for r in requests) + '\n')
        subprocess.check_call(['mcs', '-nowarn:618', '-r:System.Windows.Forms', '-r:System.Drawing', '-out:' + os.path.join(d, 'p.exe'),
                               os.path.join(d, 'p.cs')], stdout=subprocess.DEVNULL)
        out = subprocess.check_output(['xvfb-run', '-a', 'mono', os.path.join(d, 'p.exe'), os.path.join(d, 'in.txt')],
                                      text=True).split()
    return dict(zip(requests, out))


def entries_for(form, body, layout, binary):
    e = {}
    applied = []
    for m in APPLY.finditer(body):
        applied.append((obj_name(m.group(1)), m.group(2)))
    split = getattr(layout, 'split', {})
    for obj, key in applied:
        t = layout.kind(obj)
        if obj == '$this':
            e[key + '.Text'] = CODE_TEXTS.get((form.cls, '$this')) or caption(form.cls)
            e[key + '.ClientSize'] = ('Size', '%d, %d' % layout.layout('$this'))
            continue
        if t == 'ColumnHeader':
            e[key + '.Text'] = caption(obj, form.cls)
            e[key + '.Width'] = ('Int32', '100')
            continue
        if t.startswith('DataGridView') and t.endswith('Column'):
            e[key + '.HeaderText'] = caption(obj, form.cls)
            continue
        if t.startswith('ToolStrip') or t == 'MenuItem':
            e[key + '.Text'] = caption(obj, form.cls)
            continue
        if t in NOLAYOUT or t == 'SplitterPanel' or t.endswith('Provider') or t.endswith('Manager'):
            continue
        if obj in layout.pos:
            e[key + '.Location'] = ('Point', '%d, %d' % layout.pos[obj])
        if t != 'TabPage' and t not in DOCKING:
            e[key + '.Size'] = ('Size', '%d, %d' % layout.natural(obj))
        if obj in layout.multiline:
            e[key + '.Multiline'] = ('Boolean', 'True')
            e[key + '.ScrollBars'] = ('System.Windows.Forms.ScrollBars, System.Windows.Forms', 'Both')
        if obj in layout.anchor:
            e[key + '.Anchor'] = ('System.Windows.Forms.AnchorStyles, System.Windows.Forms', layout.anchor[obj])
        if obj in layout.dock:
            e[key + '.Dock'] = ('System.Windows.Forms.DockStyle, System.Windows.Forms', layout.dock[obj])
        if obj in split:
            e[key + '.SplitterDistance'] = ('Int32', str(split[obj]))
        if obj in layout.parent:
            sibs = layout.children[layout.parent[obj]]
            e[key + '.TabIndex'] = ('Int32', str(sibs.index(obj)))
        if t in CAPTIONED:
            e[key + '.Text'] = caption(obj, form.cls)
    for m in GETSTR.finditer(body):
        key = m.group(1)
        ctl, _, prop = key.rpartition('.')
        im = re.match(r'Items(\d*)$', prop)
        if im:
            n = int(im.group(1) or 0)
            if ctl in ITEMS and n < len(ITEMS[ctl]):
                e[key] = ITEMS[ctl][n]
            elif 'Color' in ctl or 'color' in ctl:
                e[key] = WEB_COLORS[n % len(WEB_COLORS)]
            else:
                e[key] = '%s %d' % (caption(ctl), n + 1)
        else:
            e[key] = caption(ctl) if prop in ('Text', 'ToolTip', 'Caption', 'HeaderText') else caption(ctl) + ' ' + prop.lower()
    for m in GETOBJ.finditer(body):
        cast, key = (m.group(1) or '').split('.')[-1], m.group(2)
        prop = key.rpartition('.')[2]
        if cast == 'ErrorIconAlignment':
            e[key] = ('System.Windows.Forms.ErrorIconAlignment, System.Windows.Forms', 'MiddleRight')
        elif cast == 'Icon' or prop == 'Icon':
            e[key] = ('Icon', '')
        elif cast in ('Image', 'Bitmap') or prop in ('Image', 'BackgroundImage'):
            e[key] = ('Bitmap', '')
        elif cast == 'ListViewItem':
            e[key] = ('binary', binary[('item', caption(key.rpartition('.')[0]) + ' ' + str(int(re.sub(r'\D', '', prop) or 0) + 1))])
        elif cast == 'ImageListStreamer':
            n = len(re.findall(r'%s\.Images\.SetKeyName' % re.escape(key.rpartition('.')[0]), body)) or 1
            e[key] = ('binary', binary[('images', str(n))])
        elif cast in ('int', 'Int32'):
            e[key] = ('Int32', '0')
    return e


def binary_requests(body):
    req = set()
    for m in GETOBJ.finditer(body):
        cast, key = (m.group(1) or '').split('.')[-1], m.group(2)
        prop = key.rpartition('.')[2]
        if cast == 'ListViewItem':
            req.add(('item', caption(key.rpartition('.')[0]) + ' ' + str(int(re.sub(r'\D', '', prop) or 0) + 1)))
        elif cast == 'ImageListStreamer':
            n = len(re.findall(r'%s\.Images\.SetKeyName' % re.escape(key.rpartition('.')[0]), body)) or 1
            req.add(('images', str(n)))
    return req


def prepare(texts):
    """The forms, each with its layouts: [(InitializeComponent text, Layout)]."""
    forms, class_ns = find_forms()
    for (asm, ns, cls), f in forms.items():
        files = [p for n, p in class_ns.get((asm, cls), []) if n == ns]
        code_texts(cls, files, texts)
        field_types(cls, files)
    for (asm, cls), lst in class_ns.items():
        if cls in BASES and not any(k[2] == cls for k in forms):
            field_types(cls, [p for n, p in lst])
    by_class = {(f.asm, f.cls): f for f in forms.values()}

    def own_body(f):
        return '\n'.join(b for b, own in f.bodies if own)

    def initialize_component(asm, cls):
        """InitializeComponent of a class that reads no resources of its own."""
        out = []
        for ns, path in class_ns.get((asm, cls), []):
            src = strip_comments(read(path))
            for m in re.finditer(r'\bvoid\s+InitializeComponent\w*\s*\(\s*\)\s*\{', src):
                out.append(method_body(src, m.end()))
        return '\n'.join(out)

    def with_bases(f, body):
        """The InitializeComponent texts of the base classes first: a derived control places its
        own controls beside the ones it inherits."""
        c, seen = BASES.get(f.cls), set()
        while c and c not in seen and (f.asm, c) in class_ns:
            seen.add(c)
            base = own_body(by_class[(f.asm, c)]) if (f.asm, c) in by_class else initialize_component(f.asm, c)
            body = base + '\n' + body
            c = BASES.get(c)
        return body

    # sizes of the project's own controls, so a control placed inside another gets the room it lays out
    known = {}
    for _ in range(3):
        for f in forms.values():
            body = own_body(f)
            if body:
                known[f.cls] = Layout(with_bases(f, body), known, f.cls).layout('$this')
    for f in forms.values():
        # parts of one InitializeComponent split over several methods are one layout; another class's
        # InitializeComponent that reads this class's resources is a layout of its own
        bodies = [own_body(f)] + [b for b, own in f.bodies if not own]
        f.layouts = [(b, Layout(with_bases(f, b), known, f.cls)) for b in bodies if b]
    return forms


def main(texts):
    """texts: {resource key: text} of the resource sets, for the captions the code takes from them.
    Returns {assembly: [(resx path, manifest name)]}."""
    forms = prepare(texts)
    req = set()
    for f in forms.values():
        req |= binary_requests('\n'.join(b for b, own in f.bodies))
    binary = binary_objects(sorted(req))
    props = {}
    for key, f in sorted(forms.items()):
        entries = {}
        for body, layout in f.layouts:
            for k, v in entries_for(f, body, layout, binary).items():
                entries.setdefault(k, v)
        if f.cls in KEEP_LAYOUT and os.path.exists(f.path):
            entries.update({k: (t, v) for k, t, v in KEPT.findall(read(f.path)) if k in entries})
        write_resx(f.path, sorted(entries.items(), key=lambda kv: kv[0].lower()))
        props.setdefault(f.asm, []).append((f.path, '%s.%s.resources' % (f.ns, f.cls) if f.ns else f.cls + '.resources'))
    return props
