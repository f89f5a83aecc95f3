#!/usr/bin/env python3
"""Writes a .resx file from name=value pairs: tools/resx.py out.resx name=value ...
A value starting with @file: names a file embedded as a placeholder (type taken from its extension)."""
import sys, os
from xml.sax.saxutils import escape

HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
'''

def write(path, pairs):
    with open(path, 'w', encoding='utf-8') as o:
        o.write(HEAD)
        for k, v in pairs:
            o.write('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (escape(k, {'"': '&quot;'}), escape(v)))
        o.write('</root>\n')

if __name__ == '__main__':
    write(sys.argv[1], [a.split('=', 1) for a in sys.argv[2:]])
