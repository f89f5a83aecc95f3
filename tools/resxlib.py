"""Shared helpers of tools/make_resx.py and tools/make_form_resx.py: reading the C# sources,
making plain texts from names, and writing .resx files and the Resources.props that embed them."""
import glob, html, os, re
from xml.sax.saxutils import escape

ROOT = os.path.normpath(os.path.join(os.path.dirname(os.path.abspath(__file__)), '..'))
BLANK_PNG = os.path.join(ROOT, 'Core', 'res', 'blank16.png')
BLANK_ICO = os.path.join(ROOT, 'Core', 'res', 'blank16.ico')
CURSOR = os.path.join(ROOT, 'Core', 'res', 'cross32.cur')
DRAWING = 'System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a'
FORMS = 'System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089'

HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, %s</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, %s</value></resheader>
''' % (FORMS, FORMS)


def read(path):
    with open(path, encoding='utf-8-sig', errors='replace') as f:
        return f.read()


def part_files(folders):
    """All .cs files of the given part folders (glob patterns relative to ROOT)."""
    out = []
    for f in folders:
        out += sorted(glob.glob(os.path.join(ROOT, f, '**', '*.cs'), recursive=True))
    return out


# ---------------------------------------------------------------- texts made from names
WORD = re.compile(r'[A-Z]+(?=[A-Z][a-z])|[A-Z]?[a-z]+|[A-Z]+|\d+')


def words(ident):
    """'CantOpenResultsOf' -> ['Cant', 'Open', 'Results', 'Of']"""
    return WORD.findall(ident)


def name_text(key, strip_prefix=True):
    """The plainest text naming a resource key: words of the name in sentence case; a part that
    is only digits (Analysis_0_of_1) stands for a format placeholder ({0})."""
    k = key
    if k.startswith('resrc_'):
        k = k[len('resrc_'):]
        m = re.match(r'_menu_(.*)_(Caption|Tooltip|ToolTip)$', k)
        if m:
            k = m.group(1)
        k = re.sub(r'_(MenuName|WizardMenuName|ScriptDescription)$', '', k)
    parts = [p for p in k.split('_') if p]
    if strip_prefix and len(parts) > 1 and re.match(r'^(PSet|PS)[A-Z]', parts[0]) and not parts[1].isdigit():
        parts = parts[1:]
    # A key named after its control or the widget it labels (MassMatchingControl_MassMatch,
    # Txt_GrpBoxCpdMining, Lbl_Tolerance, str_disabled) names the thing by what follows.
    if strip_prefix and len(parts) > 1 and not parts[1].isdigit() and (
            parts[0].lower() in ('txt', 'lbl', 'str', 'msg', 'label', 'title', 'string') or
            re.search(r'[a-z](Control|UICtrl|DDUI)$', parts[0])):
        parts = parts[1:]
        parts[0] = re.sub(r'^(GrpBox|ChkBox|OptBtn|TxtBox|Btn|Lbl)(?=[A-Z])', '', parts[0])
    out = []
    for p in parts:
        if p.isdigit():
            out.append('{%d}' % int(p))
            continue
        for w in words(p):
            out.append(w)
    if not out:
        return key
    res = []
    first = next((i for i, w in enumerate(out) if w[0].isalpha()), 0)
    for i, w in enumerate(out):
        if i > first and w[0].isupper() and w[1:].islower():
            w = w.lower()
        elif i == first and w.islower():
            w = w[0].upper() + w[1:]
        res.append(w)
    return ' '.join(res)


def placeholders(text):
    return {int(m) for m in re.findall(r'\{(\d+)(?:[,:][^}]*)?\}', text)}


def add_placeholders(text, count):
    """Fits a text made from a name to the arguments its callers format in: a placeholder past
    the last argument takes the number of one the text lacks (or goes), and {n} is appended for
    every argument still missing."""
    if count:
        spare = [i for i in range(count) if i not in placeholders(text)]

        def fit(m):
            if int(m.group(1)) < count:
                return m.group(0)
            return '{%d}' % spare.pop(0) if spare else ''
        text = re.sub(r'\{(\d+)\}', fit, text).strip()
    have = placeholders(text)
    missing = [i for i in range(count) if i not in have]
    if not missing:
        return text
    return text + ': ' + ', '.join('{%d}' % i for i in missing)


# ---------------------------------------------------------------- C# call arguments
def count_args(src, pos):
    """src[pos:] starts just after one argument of a call (at its ',' or ')'): the number of
    arguments that follow it up to the call's closing parenthesis."""
    depth = 0
    n = 0
    i = pos
    L = len(src)
    while i < L:
        c = src[i]
        if c == '"' or c == "'":
            verbatim = c == '"' and src[i - 1] == '@'
            i += 1
            while i < L:
                if src[i] == '\\' and not verbatim:
                    i += 2
                    continue
                if src[i] == c:
                    if verbatim and i + 1 < L and src[i + 1] == '"':
                        i += 2
                        continue
                    break
                i += 1
        elif c in '([{':
            depth += 1
        elif c in ')]}':
            if depth == 0:
                return n
            depth -= 1
        elif c == ',' and depth == 0:
            n += 1
        i += 1
    return n


def format_arity(files, owner_names):
    """{(owner, member): number of format arguments} for every 'Owner.Member' that a call to
    string.Format (or AppendFormat/WriteLine) takes as its format."""
    pat = re.compile(r'(?:\bFormat|AppendFormat|WriteLine)\s*\(\s*(?:[\w.]*(?:Culture|Provider)[\w.()]*\s*,\s*)?'
                     r'(?:global::)?(?:[\w]+\.)*(%s)\.(\w+)\s*(?=[,)])' % '|'.join(map(re.escape, owner_names)))
    # a key read with BaseUtilities.GetResourceString("key") as the format: (None, key)
    grs = re.compile(r'(?:\bFormat|AppendFormat|WriteLine)\s*\(\s*(?:[\w.]*(?:Culture|Provider)[\w.()]*\s*,\s*)?'
                     r'BaseUtilities\.GetResourceString\s*\(\s*"(\w+)"[^()]*\)\s*(?=[,)])')
    out = {}
    for f in files:
        src = read(f)
        for m in pat.finditer(src):
            n = count_args(src, m.end())
            # count_args counts the arguments after the format string (the first is at m.end())
            k = (m.group(1), m.group(2))
            out[k] = max(out.get(k, 0), n)
        for m in grs.finditer(src):
            k = (None, m.group(1))
            out[k] = max(out.get(k, 0), count_args(src, m.end()))
    return out


# ---------------------------------------------------------------- writing
def rel(path, frm):
    return os.path.relpath(path, os.path.dirname(frm)).replace(os.sep, '\\')


def value_xml(out_path, name, value):
    """One <data> element. value: str, or (type, text) with type one of Bitmap, Icon, Byte[] (a cursor), Size, Point,
    Int32, Boolean, Padding, or a full type name 'Ns.Type, Assembly'."""
    n = escape(name, {'"': '&quot;'})
    if isinstance(value, str):
        return '  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (n, escape(value))
    typ, text = value
    if typ == 'binary':
        return '  <data name="%s" mimetype="application/x-microsoft.net.object.binary.base64"><value>%s</value></data>\n' % (n, text)
    if typ == 'Bitmap':
        return ('  <data name="%s" type="System.Resources.ResXFileRef, %s"><value>%s;System.Drawing.Bitmap, %s</value></data>\n'
                % (n, FORMS, rel(BLANK_PNG, out_path), DRAWING))
    if typ == 'Icon':
        return ('  <data name="%s" type="System.Resources.ResXFileRef, %s"><value>%s;System.Drawing.Icon, %s</value></data>\n'
                % (n, FORMS, rel(BLANK_ICO, out_path), DRAWING))
    if typ == 'Byte[]':
        return ('  <data name="%s" type="System.Resources.ResXFileRef, %s"><value>%s;System.Byte[], mscorlib</value></data>\n'
                % (n, FORMS, rel(CURSOR, out_path)))
    full = {
        'Size': 'System.Drawing.Size, ' + DRAWING,
        'Point': 'System.Drawing.Point, ' + DRAWING,
        'Int32': 'System.Int32, mscorlib',
        'Boolean': 'System.Boolean, mscorlib',
    }.get(typ, typ)
    return '  <data name="%s" type="%s"><value>%s</value></data>\n' % (n, full, escape(text))


def write_resx(path, entries, comment=None):
    """entries: list of (name, value) in the order to write."""
    os.makedirs(os.path.dirname(path), exist_ok=True)
    body = HEAD
    if comment:
        body += '  <!-- %s -->\n' % escape(comment).replace('--', '- -')
    for name, value in entries:
        body += value_xml(path, name, value)
    body += '</root>\n'
    old = read(path) if os.path.exists(path) else None
    if old != body:
        with open(path, 'w', encoding='utf-8') as f:
            f.write(body)


def write_props(path, items, comment):
    """items: list of (resx path, logical name)."""
    lines = ['<Project>', '  <!-- %s -->' % comment, '  <ItemGroup>']
    for resx, logical in sorted(items, key=lambda x: x[1].lower()):
        lines.append('    <EmbeddedResource Include="%s" LogicalName="%s" ManifestResourceName="%s" />'
                     % (os.path.relpath(resx, os.path.dirname(path)).replace(os.sep, '/'), logical, logical[:-len('.resources')]))
    lines += ['  </ItemGroup>', '</Project>', '']
    with open(path, 'w', encoding='utf-8') as f:
        f.write('\n'.join(lines))
