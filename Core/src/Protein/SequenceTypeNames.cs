// Other names the first-commit files give the sequence enums (one enum each):
// the peptide server (015) names the sequence kind E_SEQUENCE_TYPE, and the sequence settings
// (029, 033) name the mass window unit MassWindowType.
global using E_SEQUENCE_TYPE = Agilent.MassSpectrometry.DataAnalysis.SequenceType;
global using MassWindowType = Agilent.MassSpectrometry.DataAnalysis.E_MASSWINDOWTYPE;
