#!/usr/bin/env python3
"""Writes the .resx files behind the resource classes (strings from the designer comments "Looks up a
localized string similar to ...", else the plainest text naming the key; blank placeholder images),
the texts looked up by key at run time (UserMessage <Enum>_<n>, BaseUtilities.GetResourceString,
DisplayTextResource, resrc_ names), the forms' .resx (tools/make_form_resx.py), and the
Resources.props files that embed them under the names their ResourceManagers ask for.
Run from anywhere: python3 tools/make_resx.py"""
import glob, html, os, re, sys
sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
from resxlib import (ROOT, read, part_files, name_text, add_placeholders, placeholders, count_args,
                     format_arity, write_resx, write_props)
import make_form_resx

CORE_PARTS = ['Core']
NS = 'Agilent.MassSpectrometry.DataAnalysis'

# One entry per resource set (manifest name): the designer classes whose ResourceManager reads it
# (several where parts' classes of one name are joined), the message enums whose <Enum>_<n> texts
# it holds, and the assembly it goes into ('Core' or a program folder).
SETS = [
    dict(name=NS + '.Properties.Resources', out='Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resources.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resources.Designer.cs', 'Core/Agilent.MassSpectrometry.DataAnalysis/Resources.Designer.cs',
                    'Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resources.cs', 'Core/Agilent.MassSpectrometry.DataAnalysis/Resources.Integrator.Designer.cs',
                    'Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resources.Sequence.Designer.cs'],
         enums=[('Core/Agilent.MassSpectrometry.DataAnalysis/SpectralLibrarySearchMessages.cs', 'SpectralLibrarySearchMessages'),
                ('Core/Agilent.MassSpectrometry.DataAnalysis/CoreDBSearchMessages.cs', 'CoreDBSearchMessages'),
                ('Core/Agilent.MassSpectrometry.DataAnalysis/CoreScdaMessages.cs', 'CoreScdaMessages'),
                ('Core/Agilent.MassSpectrometry.DataAnalysis/DACoreUIMessages.cs', 'DACoreUIMessages')]),
    dict(name=NS + '.Properties.Resource', out='Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resource.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resource.Designer.cs', 'Core/Agilent.MassSpectrometry.DataAnalysis.Properties/Resource.BioConfirm.Designer.cs'],
         enums=[('Core/Agilent.MassSpectrometry.DataAnalysis/BioConfirmMessages.cs', 'BioConfirmMessages')]),
    dict(name=NS + '.Resource', out='Core/Agilent.MassSpectrometry.DataAnalysis/Resource.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis/Resource.Designer.cs']),
    dict(name=NS + '.Qualitative.Properties.Resources', out='Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/Resources.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/Resources.Designer.cs'],
         enums=[('Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/Enumerations_All.cs', 'PLMessage')]),
    # 010's Properties.Resources asks for the bare base name "Resources".
    dict(name='Resources', out='Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties/Resources.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative.Properties/Resources.cs'],
         enums=[('Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/QualDataManagerInterface.cs', 'QualUIMessages')]),
    dict(name=NS + '.Qualitative.Resource1', out='Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/Resource1.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/Resource1.Designer.cs']),
    dict(name=NS + '.DAPlotResources.DAPlotResources', out='Core/Agilent.MassSpectrometry.DataAnalysis.DAPlotResources/DAPlotResources.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.DAPlotResources/DAPlotResources.Designer.cs']),
    dict(name=NS + '.RecalibrationUIResource', out='Core/Agilent.MassSpectrometry.DataAnalysis/RecalibrationUIResource.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis/RecalibrationUIResource.Designer.cs']),
    dict(name=NS + '.Compounds.CDBResource', out='Core/Agilent.MassSpectrometry.DataAnalysis.Compounds/CDBResource.resx', asm='Core',
         designers=['Core/Agilent.MassSpectrometry.DataAnalysis.Compounds/CDBResource.Designer.cs']),
    dict(name='AppLogic.Resources.CommandDescriptions', out='Core/AppLogic.Resources/CommandDescriptions.resx',
         asm='Core', designers=['Core/AppLogic.Resources/*.CommandDescriptions.Designer.cs'],
         enums=[('Core/Agilent.MassSpectrometry.DataAnalysis.Qualitative/QualMessage.cs', 'QualMessage')]),
    dict(name=NS + '.ErrorDialog.ErrorDialogResource', out='Core/Agilent.MassSpectrometry.DataAnalysis.ErrorDialog/ErrorDialogResource.resx',
         asm='Core', designers=['Core/Agilent.MassSpectrometry.DataAnalysis.ErrorDialog/ErrorDialogResource.cs']),
    dict(name='CoreFindCompounds.Properties.Resource', out='Core/CoreFindCompounds.Properties/Resource.resx',
         asm='Core', designers=['Core/CoreFindCompounds.Properties/Resource.Designer.cs'],
         enums=[('Core/Agilent.MassSpectrometry.DataAnalysis/FindCpdsMessages.cs', 'FindCpdsMessages')]),
    # programs
    dict(name=NS + '.Qualitative.Properties.Resources', out='EvteNo/src/Properties/Resources.resx', asm='EvteNo',
         designers=['EvteNo/src/Properties/Resources.Designer.cs']),
    dict(name=NS + '.Qualitative.Properties.Resources', out='ObroNex/src/Properties/Resources.resx', asm='ObroNex',
         designers=['ObroNex/src/Properties/Resources.Designer.cs']),
    dict(name=NS + '.Qualitative.Properties.QualToolbars.xml', out='ObroNex/src/Properties/QualToolbars.xml.resx',
         asm='ObroNex', designers=['ObroNex/src/Properties/QualToolbars.xml.cs']),
    dict(name='ExportDataFileUI.Resources.Resource', out='ExportDataFileUI/src/ExportDataFileUI/Resources/Resource.resx',
         asm='ExportDataFileUI', designers=['ExportDataFileUI/src/ExportDataFileUI/Resources/Resource.Designer.cs']),
]

# Texts the code gives elsewhere than in a "Looks up" comment (a summary or a comment in the getter).
GIVEN = {
    'ExportingSpectrumInfo': 'Exporting Spectrum Information ...',
    'InitializingFile': 'Initializing ...',
    'NoSuitableData': 'No Suitable Data Found ...',
    'Starting': 'Starting Export ...',
    'StringFormat_0_1': '{0}_{1}',
    'UsageKey_0': '{0}',
    # file dialog filters and extensions
    'String_LayoutFiles': 'Layout Files (*.xml)|*.xml',
    'DataFileFilterString': 'Data Files (*.d)|*.d',
    'MethodFilterString': 'Method Files (*.m)|*.m',
    'CEFFiles': 'CEF Files (*.cef)',
    'psq': 'psq',
    'Sequence_Files': 'Sequence Files (*.psq)|*.psq',
    'Protein_Sequence_Files': 'Protein Sequence Files (*.psq;*.fasta;*.txt)|*.psq;*.fasta;*.txt',
    'Modification_CDBImportFilter': 'Compound Database Files (*.cdb)|*.cdb',
    'CdbFiles': 'CDB Files (*.cdb)|*.cdb',
    'CefFiles': 'CEF Files (*.cef)|*.cef',
    'CSVFiles': 'CSV Files (*.csv)|*.csv',
    'DotLFiles': 'Library Files (*.L)|*.L',
    'MetlinFiles': 'METLIN Files (*.xml)|*.xml',
    'XMLFiles': 'XML Files (*.xml)|*.xml',
    'Method_Or_Operation_Is_Not_Implemented': 'The method or operation is not implemented.',
    'AppTerminationMsg': '{0} has encountered a problem and needs to close. Please report it to {1}. '
                         'Details are in the log folder {2}.',
    'ErrorMsg': '{0} has encountered an error. Details are in the log folder {1}.',
    'LogFileCreationFailMesg': '{0} could not create its log file. The default log folder {1} is used.',
}

# Paths the designer comments give on the developers' machine where the code fills in the program's
# folder ({0}): the file ships beside the program.
IN_PROGRAM_FOLDER = {
    'SplashScreenPath': '{0}\\QualCompare_SplashScreen.bmp',
}

PROP = re.compile(r'(?:internal|public) static (?:global::)?([\w.]+(?:\[\])?) (\w+)\s*\{')


def parse_designer(path):
    """[(key, type, text or None)] of a strongly-typed resource class."""
    lines = read(path).split('\n')
    out = []
    i = 0
    while i < len(lines):
        m = PROP.search(lines[i])
        if m and m.group(1).split('.')[-1] in ('string', 'String', 'Bitmap', 'Icon', 'byte[]', 'Byte[]') and ' class ' not in lines[i]:
            typ = m.group(1).split('.')[-1]
            typ = {'String': 'string', 'byte[]': 'Byte[]'}.get(typ, typ)
            j = i - 1
            while j >= 0 and lines[j].strip().startswith('['):
                j -= 1
            doc = []
            while j >= 0 and lines[j].strip().startswith('///'):
                doc.insert(0, lines[j])
                j -= 1
            k, depth, body = i, 0, []
            while k < len(lines):
                body.append(lines[k])
                depth += lines[k].count('{') - lines[k].count('}')
                if depth <= 0 and '{' in ''.join(body):
                    break
                k += 1
            km = re.search(r'Get(?:String|Object|Stream)\(\s*"([^"]*)"', '\n'.join(body))
            key = km.group(1) if km else m.group(2)
            text = None
            sm = re.search(r'Looks up a localized string similar to ?(.*?)\n\s*/// </summary>', '\n'.join(doc), re.S)
            if sm and typ == 'string':
                first, *rest = sm.group(1).split('\n')
                t = first
                for p in rest:
                    t += '\n' + p.strip()[3:]
                if t.endswith('.'):
                    t = t[:-1]
                if '[rest of string was truncated]' in t:
                    t = t.replace('[rest of string was truncated]";', '').replace('[rest of string was truncated]', '')
                text = html.unescape(t)
            out.append((key, typ, text))
            i = k
        i += 1
    return out


def strip_comments(src):
    src = re.sub(r'/\*.*?\*/', '', src, flags=re.S)
    return re.sub(r'//[^\n]*', '', src)


def parse_enum(src, name):
    """[(member, value, attributes text)] of enum 'name' in src."""
    m = re.search(r'\benum\s+%s\b[^{]*\{' % re.escape(name), src)
    if not m:
        return []
    i, depth = m.end(), 1
    j = i
    while depth:
        depth += {'{': 1, '}': -1}.get(src[j], 0)
        j += 1
    body = strip_comments(src[i:j - 1])
    out, val, known = [], -1, {}
    for item in body.split(','):
        attrs = ' '.join(re.findall(r'\[[^\]]*\]', item))
        item = re.sub(r'\[[^\]]*\]', '', item).strip()
        if not item:
            continue
        mm = re.match(r'(\w+)\s*(?:=\s*(.+))?$', item, re.S)
        if not mm:
            continue
        if mm.group(2):
            expr = mm.group(2).strip()
            for k2, v2 in known.items():
                expr = re.sub(r'\b%s\b' % k2, str(v2), expr)
            expr = re.sub(r'\b%s\.' % name, '', expr)
            val = int(eval(expr.replace('0x', '0x'), {}))
        else:
            val += 1
        known[mm.group(1)] = val
        out.append((mm.group(1), val, attrs))
    return out


def g(pattern):
    found = sorted(glob.glob(os.path.join(ROOT, pattern)))
    assert found, pattern
    return found


def message_arity(files, enum):
    """{member: argument count} from 'new ...UserMessage(..., Enum.Member, args...)' calls."""
    out = {}
    pat = re.compile(r'new\s+\w*UserMessage\s*\((?:[^;]*?)\b%s\.(\w+)\s*(?=[,)])' % enum, re.S)
    for f in files:
        src = read(f)
        for m in pat.finditer(src):
            n = count_args(src, m.end())
            out[m.group(1)] = max(out.get(m.group(1), 0), n)
    return out


def display_text_keys(files):
    """{resource set: [(key, text)]} from enums marked [DisplayTextResourceAssembly(set)]."""
    out = {}
    for f in files:
        src = read(f)
        if 'DisplayTextResourceAssembly' not in src:
            continue
        for m in re.finditer(r'DisplayTextResourceAssembly(?:Attribute)?\s*\(\s*"([^"]+)"\s*\)\s*\]\s*(?:\[[^\]]*\]\s*)*'
                             r'(?:public|internal)?\s*enum\s+(\w+)', src):
            for member, val, attrs in parse_enum(src, m.group(2)):
                km = re.search(r'DisplayTextResource(?:Attribute)?\s*\(\s*"([^"]+)"', attrs)
                if km:
                    out.setdefault(m.group(1), []).append((km.group(1), name_text(member)))
    return out


def literal_keys(files, call):
    """Literal first arguments of calls to 'call' (e.g. BaseUtilities.GetResourceString)."""
    keys = []
    for f in files:
        for k in re.findall(re.escape(call) + r'\s*\(\s*"([^"]+)"\s*(?=[,)])', read(f)):
            if k not in keys:
                keys.append(k)
    return keys


def data_file_names():
    """resrc_ names and toolbar image names in the text files that ship beside the code."""
    names, images = set(), set()
    for d, dirs, files in os.walk(ROOT):
        dirs[:] = [x for x in dirs if x not in ('bin', 'obj', '.git', 'tools')]
        for f in files:
            if os.path.splitext(f)[1].lower() in ('.xml', '.config', '.m', '.txt', '.wfl', '.xsd', '.json'):
                try:
                    text = read(os.path.join(d, f))
                except OSError:
                    continue
                names |= set(re.findall(r'\bresrc_\w+', text))
                images |= set(re.findall(r'\bimage\s*=\s*"(\w+)"', text))
    return names, images


TOOLBAR_PANES = r'\s+-\s+(Chrom|chrom|Spectra|View|UV|Decon|DeconMirror|Difference|Settings|Recalib|FormulaCalc|MassCalc|Combined Compound|Compound Id|Spectrum Id)$'
TOOLBAR_NAMES = {'SequenceMenuItem_Popup': 'Sequence', 'ConfigurationPopupMenu': 'Configuration', 'CDV_ViewPopUp': 'View',
                 'WorkflowPopupMenu': 'Workflow', 'WizardsPopupMenu': 'Wizards', 'Refresh_coverage_map': 'Refresh Coverage Map',
                 'ScriptLog': 'Script Log', 'Prev Plot Chrom': 'Previous Plot', 'Next Plot Chrom': 'Next Plot',
                 'Print Analysis Method Method': 'Print Analysis Method', 'Save As Method': 'Save Method As',
                 'Print Acquisition Parameters Method': 'Print Acquisition Parameters', 'CalcApply': 'Calculate and Apply'}


def toolbar_texts():
    """{resrc__menu_<base>_Caption/_Tooltip: text} for every tool key of the main window's QualToolbars.xml,
    named as 017's QualToolbarManager looks them up; the text is the key without its pane suffix."""
    out = {}
    for path in glob.glob(os.path.join(ROOT, 'ObroNex', 'QualToolbars.xml')):
        for key in re.findall(r'<(?!Toolbar\b)\w+Tool\s+key="([^"]+)"', read(path)):
            key = html.unescape(key)
            base = re.sub(r'[ &\(\)/\\\-:]', '', key.strip()).replace('...', '')
            text = TOOLBAR_NAMES.get(key)
            if text is None:
                text = re.sub(TOOLBAR_PANES, '', key)
                for suffix, repl in ((' Range Popup', ''), (' Inclusive Popup', ''), (' PopupMenu', ''), (' State', '')):
                    if text.endswith(suffix):
                        text = text[:-len(suffix)] + repl
                if text.endswith(' Entire Chromatogram'):
                    text = 'Entire Chromatogram'
                elif text.endswith(' Over Ranges'):
                    text = 'Over Selected Ranges'
                if ' ' not in text:
                    text = name_text(text)
            out['resrc__menu_%s_Caption' % base] = text
            out['resrc__menu_%s_Tooltip' % base] = text
    return out


def bitmap_names(files):
    """Image names the main window's LoadAllBitmaps hands AssignBitmap."""
    names = []
    for f in files:
        for k in re.findall(r'AssignBitmap\([^;]*?,\s*"(\w+)"\s*\)', read(f)):
            if k not in names:
                names.append(k)
    return names


def main():
    core_files = part_files(CORE_PARTS)
    asm_files = {'Core': core_files}
    for s in SETS:
        if s['asm'] != 'Core':
            asm_files.setdefault(s['asm'], part_files([s['asm']]))
    owners = ['Resources', 'Resource', 'CommandDescriptions', 'ErrorDialogResource', 'QualToolbars_xml']
    arity = {a: format_arity(fs, owners) for a, fs in asm_files.items()}

    sets = {}
    for s in SETS:
        out = g(os.path.dirname(s['out']))[0]
        s['path'] = os.path.join(out, os.path.basename(s['out']))
        s['entries'] = {}
        sets[(s['asm'], s['name'])] = s
        found = {}
        for pat in s['designers']:
            for d in g(pat):
                owner = re.search(r'(?:internal|public)[\w ]* class (\w+)', read(d)).group(1)
                for key, typ, text in parse_designer(d):
                    if key not in found or (found[key][1] is None and text is not None):
                        found[key] = (typ, text, owner)
        s['given'] = set()
        for key, (typ, text, owner) in found.items():
            if typ in ('Bitmap', 'Icon', 'Byte[]'):
                s['entries'][key] = (typ, '')
                continue
            if text is None:
                text = GIVEN.get(key)
            text = IN_PROGRAM_FOLDER.get(key, text)
            if text is not None:
                s['given'].add(key)
            else:
                text = name_text(key)
                n = max(arity[s['asm']].get((owner, key), 0), arity[s['asm']].get((None, key), 0))
                text = add_placeholders(text, n) if n else text
            s['entries'][key] = text
        for src_pat, enum in s.get('enums', []):
            src = read(g(src_pat)[0])
            ar = message_arity(asm_files[s['asm']], enum)
            for member, val, attrs in parse_enum(src, enum):
                key = '%s_%d' % (enum, val)
                if key in s['given']:
                    continue
                s['entries'][key] = add_placeholders(name_text(member, False), ar.get(member, 0))

    # Captions and tooltips of the main window's tools (021's QualToolbars.xml).
    qt = sets[('ObroNex', NS + '.Qualitative.Properties.QualToolbars.xml')]
    qt['entries'].update(toolbar_texts())

    # DisplayTextResource keys go into the set their enum names.
    for setname, pairs in display_text_keys(core_files).items():
        s = sets[('Core', setname)]
        for key, text in pairs:
            s['entries'].setdefault(key, text)

    # BaseUtilities.GetResourceString keys: each one that no set holds goes into a set of the
    # assembly that asks for it (its lookup searches all of the assembly's sets): in Core, the
    # Properties.Resources of the namespace folder that holds the asking file, else Qualitative's
    # (programs: the program's own Resources).
    folder_set = {'Agilent.MassSpectrometry.DataAnalysis': NS + '.Properties.Resources'}
    for asm, files in asm_files.items():
        held = set()
        for (a, n), s in sets.items():
            if a == asm:
                held |= {k.lower() for k in s['entries']}
        for f in files:
            folder = os.path.relpath(f, ROOT).split(os.sep)[1]
            for key in literal_keys([f], 'BaseUtilities.GetResourceString'):
                if key.lower() in held:
                    continue
                if asm == 'Core':
                    target = sets[('Core', folder_set.get(folder, NS + '.Qualitative.Properties.Resources'))]
                else:
                    target = sets[(asm, NS + '.Qualitative.Properties.Resources')]
                target['entries'][key] = GIVEN.get(key) or add_placeholders(name_text(key), arity[asm].get((None, key), 0))
                held.add(key.lower())

    # resrc_ names the data files (app.config, workflows, toolbars, scripts) give: QualUtilities'
    # DetectAndConvertTo* finds them in any loaded assembly; those no set holds go into Core's
    # Qualitative.Properties.Resources.
    held = {k.lower() for s in SETS for k in s['entries']}
    target = sets[('Core', NS + '.Qualitative.Properties.Resources')]
    names, images = data_file_names()
    for key in sorted(names):
        if key.lower() not in held:
            target['entries'][key] = name_text(key)
            held.add(key.lower())
    images |= set(bitmap_names(asm_files['ObroNex']))
    for key in sorted(images):       # toolbar images (QualToolbarManager: image="...")
        if key.lower() not in held:
            target['entries'][key] = ('Bitmap', '')
            held.add(key.lower())

    props = {}
    for s in SETS:
        lower = [k.lower() for k in s['entries']]
        dup = {k for k in lower if lower.count(k) > 1}
        assert not dup, (s['name'], dup)    # a .resources file cannot hold names differing only in case
        write_resx(s['path'], sorted(s['entries'].items(), key=lambda kv: kv[0].lower()))
        props.setdefault(s['asm'], []).append((s['path'], s['name'] + '.resources'))

    texts = {}
    for s in SETS:
        for k, v in s['entries'].items():
            if isinstance(v, str):
                texts.setdefault(k, v)
    for asm, items in make_form_resx.main(texts).items():
        props.setdefault(asm, []).extend(items)

    for asm, items in props.items():
        path = os.path.join(ROOT, 'Core', 'Resources.props') if asm == 'Core' else os.path.join(g(asm)[0], 'Resources.props')
        write_props(path, items, 'Written by tools/make_resx.py: every .resx of %s under the name its ResourceManager asks for.'
                    % ('Core' if asm == 'Core' else 'this program'))


if __name__ == '__main__':
    main()
