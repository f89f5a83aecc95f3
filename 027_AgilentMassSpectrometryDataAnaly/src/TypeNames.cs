// Other names the UI library's files give types that stand once: the calculator windows name the
// trace texts TraceMessages.
global using TraceMessages = Agilent.MassSpectrometry.DataAnalysis.Tm;
