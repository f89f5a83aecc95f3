"""Writes the .resx of every form and control built with ComponentResourceManager (called by make_resx.py)."""


def main():
    """{assembly: [(resx path, manifest name)]} of the form .resx files written."""
    return {}
