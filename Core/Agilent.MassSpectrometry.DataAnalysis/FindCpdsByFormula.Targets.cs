/*
 * Builds the list of FbfTarget search targets for find-by-formula from one of several sources:
 * light-weight results converted from compound groups, every row of a compound database table,
 * formulas listed in the method, a manually designated compound, or the "MFC" column of worklist
 * sample data. Database targets then pass through duplicate removal by formula, compound name and,
 * optionally, RT. When ExpandMaxCpdsForIsoformulaTargets is set, targets sharing a formula are
 * merged into a lead target whose IsoformulaicTargets and MaxHits cover the rest.
 * AddIonSpeciesTargets later fills the positive and negative ion targets of each target according
 * to its TargetType. All of these read the shared parameter object m_fbfp, and some write back
 * into it (ScoreUsingRt, LimitEicExtractionRange, DbColumnNames).
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;
using System.Collections;
using System.Globalization;
using System.Linq;

using Agilent.MassSpectrometry.DataAnalysis.Scientific;

namespace Agilent.MassSpectrometry.DataAnalysis
  {
  public partial class FindCpdsByFormula : IFindCompounds, IInterruptAlgorithm
    {
    #region GetTargets
    /// <summary>
    /// Validates the caller's list in place, then maps each surviving compound to a target. The
    /// caller's list loses entries and may have MsPeakList set to null on some compounds. The first
    /// pass discards any peak list that has an incomplete peak. It then removes compounds that have
    /// neither peaks nor a formula. The second pass decides for the whole list whether targets are
    /// database targets.
    /// </summary>
    private List<FbfTarget> ValidateAndFillMissingInformation(IList<LwCpdResult> cpdList)
      {
      // Walking from the end lets RemoveAt(i) drop an entry without shifting the entries that are
      // still to be visited.
      for (int i = cpdList.Count - 1; i >=0; i--)
        {
        LwCpdResult cpd = cpdList[i];
        ILwMsPeakList peaks = cpd.MsPeakList;
        if (peaks != null)
          {
          bool allPeaksComplete = true;
          for (int p = 0; p < peaks.Count; p++)
            {
            ILwMsPeak peak = peaks[p];
            // A single incomplete peak voids the whole list. For example, with three peaks where
            // the second lacks Height, peaks becomes null, and the compound survives only if it
            // has a formula.
            if (!peak.HasValue(LwPeakAttribute.Mass)
              || !peak.HasValue(LwPeakAttribute.Height)
              || !peak.HasValue(LwPeakAttribute.SignalClass)
              || !peak.HasValue(LwPeakAttribute.AbundanceClass))
              {
              allPeaksComplete = false;
              break;
              }
            }
          if (!allPeaksComplete)
            {
            peaks = null;
            }
          }
        // The value is written back even when unchanged, so the removal test below and the later
        // MsPeakList check both see the validated list.
        cpd.MsPeakList = peaks;
        if (cpd.MsPeakList == null && string.IsNullOrEmpty(cpd.CompoundFormula))
          {
          cpdList.RemoveAt(i);
          }
        }
      // One compound with any identifying field is enough to turn every target into a DatabaseTgt.
      // Identifying fields are a name, AgilentId >= 0, a CAS, KEGG, lipid or METLIN id, an RT or a
      // mass. Without any of them, plain targets are built and RT scoring is switched off.
      bool isSearchByDatabase = false;
      foreach (var cpd in cpdList)
        {
        if (!string.IsNullOrEmpty(cpd.CompoundName)
            || cpd.AgilentId >= 0
            || !string.IsNullOrEmpty(cpd.CasId)
            || !string.IsNullOrEmpty(cpd.KeggId)
            || !string.IsNullOrEmpty(cpd.LipidId)
            || !string.IsNullOrEmpty(cpd.MetlinId)
            || !double.IsNaN(cpd.RetentionTime)
            || !double.IsNaN(cpd.Mass))
          {
          isSearchByDatabase = true;
          break;
          }
        }
      if (!isSearchByDatabase)
        {
        // RT given in spreadsheet overrides the choice of whether or
        // not to use RT in results scoring
        m_fbfp.ScoreUsingRt = false;
        }
 
      List<FbfTarget> targets = new List<FbfTarget>();
      IonSpeciesTargetFactory isTgtFactory= new IonSpeciesTargetFactory();
      foreach (var cpd in cpdList)
        {
        if( cpd == null)
          continue;
        FbfTarget tgt = null;
        if (isSearchByDatabase)
          {
          // Each database target carries a DataRow built from the compound, so later result
          // handling can read database-style columns for it.
          DataRow row = DataRowFromLwCpdResult(cpd);
          tgt = new DatabaseTgt();
          ((DatabaseTgt)tgt).DatabaseRow = row;
          }
        else
          {
          tgt = new FbfTarget();
          }
        // Targets built here allow one hit each, while database, method and worklist targets take
        // m_fbfp.MaxCpdsPerTarget.
        tgt.MaxHits = 1;
        tgt.TargetType = TargetType.Unspecified;
        if (!string.IsNullOrEmpty(cpd.CompoundFormula))
          {
          tgt.Formula = cpd.CompoundFormula;
          }
        if (!string.IsNullOrEmpty(cpd.CompoundName) )
          {
          tgt.CpdName = cpd.CompoundName;
          }
        // A formula takes precedence over a mass. The neutral mass is recomputed as the
        // lowest-isotope mass of the parsed formula, and cpd.Mass is used only when there is no
        // formula.
        if (!string.IsNullOrEmpty(tgt.Formula) )
          {
          tgt.NeutralMass = Molecule.Parse(tgt.Formula).LowestIsotopeMass;;
          tgt.TargetType = TargetType.NeutralFormula;
          }
        else if (!double.IsNaN(cpd.Mass))
          {
          tgt.NeutralMass = cpd.Mass;
          tgt.TargetType = TargetType.NeutralMass;
          }
        if (!double.IsNaN(cpd.RetentionTime))
          {
          tgt.RT = cpd.RetentionTime;
          }
        // The peak list becomes ion targets on the side chosen by polarity, and any polarity other
        // than Negative goes to the positive side. A mass-only target with peaks becomes
        // IonPattern, while a formula target stays NeutralFormula.
        if (cpd.MsPeakList != null)
          {
          var ionTgts = isTgtFactory.IonTargets(cpd.MsPeakList);
          if (cpd.IonPolarity == IonPolarity.Negative)
            {
            tgt.NegIonTargets = ionTgts;
            }
          else
            {
            tgt.PosIonTargets = ionTgts;
            }
          if (tgt.TargetType == TargetType.NeutralMass)
            {
            tgt.TargetType = TargetType.IonPattern;
            }
          }
        // Only NeutralMass is promoted to IonPattern above. So a compound with a peak list but
        // neither formula nor mass is dropped here along with compounds that have nothing usable.
        if (tgt.TargetType != TargetType.Unspecified)
          {
          targets.Add(tgt);
          }
        }
      return targets;
      }

    /// <summary>
    /// Converts the parameter object's compound groups to light-weight results and hands them to
    /// the validation above, which may shrink the converted list.
    /// </summary>
    private List<FbfTarget> GetTargetsFromCompoundGroups()
      {
      LwCpdResultFactory factory = new LwCpdResultFactory();
      IList<LwCpdResult> cpdList = factory.ConvertToLightWeightCpdResult(
                                                      m_fbfp.CompoundGroups);
      return ValidateAndFillMissingInformation(cpdList);
      }    
    // The column of a database table that holds a value: the first of the names given that the
    // table has. Each accessor names it by a ResultAttribute of its own (a .csv Formula, DisplayName,
    // AccurateMass, RetentionTime; a .cdb or .xml ReferenceMolecularFormula, CompoundName,
    // ReferenceMass, ReferenceRetentionTime; a .L MolWeight; BioPAX ProteinName, ExactMass, Rt).
    private static string DbColumnName(DataTable table, params ResultAttribute[] names)
      {
      foreach (ResultAttribute name in names)
        {
        if (table.Columns.Contains(name.ToString()))
          {
          return name.ToString();
          }
        }
      return names[0].ToString();
      }
    /// <summary>
    /// Makes one DatabaseTgt per row of the "SearchResults" table and records its row index. Every
    /// row is scanned before unparseable formulas are reported together in one exception. After
    /// that, the RT policy is applied and duplicates are removed or grouped. Whether targets are
    /// pruned or merged depends on foundRT, ScoreUsingRt, RtIsOptional, m_clearRtIfUnused and
    /// ExpandMaxCpdsForIsoformulaTargets.
    /// </summary>
    private List<FbfTarget> GetTargetsFromDatabase()
      {
      List<FbfTarget> targets = new List<FbfTarget>();
      bool foundRT = false;

      try
        {
        DataSet dataSet = m_fbfp.CpdDbAccessor.GetAllDBEntries();

        DataTable table = dataSet.Tables["SearchResults"];
        
        // Save off ALL columns in the table (not only the ResultAttribute-named)
        DataColumnCollection columns = table.Columns;
        // DbColumnNames is replaced on every call and lists every column of the table in table
        // order.
        m_fbfp.DbColumnNames = new List<string>();
        foreach (DataColumn column in columns)
          {
          m_fbfp.DbColumnNames.Add(column.ColumnName);
          }

        // in case of unparseable formula, collect up to 5
        List<string> unparseableFormulas = new List<string>();

        int numRows = table.Rows.Count;
        for (int rowIdx = 0; rowIdx < numRows; rowIdx++)
          {
          DatabaseTgt tgt = new DatabaseTgt();
          bool badFormula = false;
          tgt.MaxHits = m_fbfp.MaxCpdsPerTarget;
          DataRow row = table.Rows[rowIdx];
          tgt.DatabaseRow = row;

          // DBNull converts to an empty string. A row without a formula therefore skips the
          // parsing branch and stays Unspecified unless a mass is found below.
          string formula = row[DbColumnName(table, ResultAttribute.CompoundFormula, ResultAttribute.Formula, ResultAttribute.ReferenceMolecularFormula)].ToString();
          double monoIsotopicMass = double.NaN;
          if (formula != null && formula != string.Empty)
            {
            tgt.TargetType = TargetType.NeutralFormula;
            try
              {
              if (formula.IndexOf('.') >= 0)
                {
                // the db gave us a bogus '.' to indicate 13C, 
                // which is not actually specified in the db entries
                formula = formula.Replace(".", null);
                }
              Molecule mol = Molecule.Parse(formula);
              // The formula is stored in Hill notation, so the formula comparisons in
              // deduplication and isoformula grouping work on the parser's normalised form rather
              // than on the text as typed.
              tgt.Formula = mol.HillFormula;
              monoIsotopicMass = mol.LowestIsotopeMass;
              }
            catch
              {
              badFormula = true;
              // Only the first five bad formulas are kept for the message, but every bad row is
              // still skipped.
              if (unparseableFormulas.Count < 5)
                {
                unparseableFormulas.Add(formula);
                }
              // if formula can't be used, go to next
              }
            // A row whose formula fails to parse, or parses to an empty Hill formula, is skipped
            // entirely and produces no target.
            if (string.IsNullOrEmpty(tgt.Formula) || badFormula)
              {
              continue;
              }
            }

          tgt.CpdName = row[DbColumnName(table, ResultAttribute.CompoundName, ResultAttribute.DisplayName, ResultAttribute.ProteinName)].ToString();

          object objectValue;

          bool mwSet = false;
          // A positive mass sets NeutralMass, and a formula-less row then becomes a NeutralMass
          // target. A zero or negative mass is replaced by the formula mass when a formula parsed.
          objectValue = row[DbColumnName(table, ResultAttribute.MolWeight, ResultAttribute.AccurateMass, ResultAttribute.ReferenceMass, ResultAttribute.ExactMass)];
          if (!Convert.IsDBNull(objectValue))
            {
            tgt.NeutralMass = Convert.ToDouble(objectValue, CultureInfo.InvariantCulture);
            if (tgt.NeutralMass > 0)
              {
              if (tgt.TargetType == TargetType.Unspecified)
                {
                tgt.TargetType = TargetType.NeutralMass; 
                }
              mwSet = true;
              }
            else if (!double.IsNaN(monoIsotopicMass))
              {
              tgt.NeutralMass = monoIsotopicMass;
              mwSet = true;
              }
            }

          // The flag marks rows that have neither a parsed formula nor a usable mass. Such a row
          // is still added below with TargetType left Unspecified.
          if (double.IsNaN(monoIsotopicMass) && !mwSet)
            {
            m_databaseHasInvalidEntries = true;
            }

          // Any non-null RT in any row sets foundRT, which then drives the RT policy for the whole
          // table.
          objectValue = row[DbColumnName(table, ResultAttribute.Rt, ResultAttribute.RetentionTime, ResultAttribute.ReferenceRetentionTime)];
          if (!Convert.IsDBNull(objectValue))
            {
            tgt.RT = Convert.ToDouble(objectValue, CultureInfo.InvariantCulture);
            foundRT = true;
            }
          // DatabaseIdx keeps the original row position, so the DbIdx comparer sort after
          // deduplication can put targets back into table order.
          tgt.DatabaseIdx = rowIdx;
          targets.Add(tgt);
          }  // end foreach row

        // If some formulas in the database can't be processed, publish a list of the bad ones.
        if (unparseableFormulas.Count > 0)
          {
          // Two bad entries A and B give the message argument 'A', 'B'.
          StringBuilder sb = new StringBuilder();
          for (int fi = 0; fi < unparseableFormulas.Count; fi++)
            {
            if (fi > 0)
              {
              sb.Append(", ");
              }
            sb.AppendFormat("'{0}'", unparseableFormulas[fi]);
            }

          MSDAApplicationException ex = null;
          UserMessage msg = new UserMessage(0,
                                string.Empty,
                                ProgramModule.CoreFindCompounds,
                                FindCpdsMessages.Msg_FbF_UnparseableFormulas,
                                sb.ToString());
          ex = new MSDAApplicationException(msg);
          // The throw is inside the try block, and the catch below rethrows it unchanged, so
          // callers receive this MSDAApplicationException.
          throw ex;
          }

        bool useRtCriterion = false;
        // LimitEicExtractionRange is reset on every call and takes the user's setting only when
        // the table has RT and scoring uses RT.
        m_fbfp.LimitEicExtractionRange = false;
        if (foundRT)
          {
          if (m_fbfp.ScoreUsingRt)
            {
            m_fbfp.LimitEicExtractionRange = m_fbfp.LimitEicExtractionRange_User;
            useRtCriterion = true;
            // When RT is required, rows without RT are removed, walking backward so RemoveAt does
            // not disturb unvisited indices.
            if (!m_fbfp.RtIsOptional)
              {
              for (int dbIdx = targets.Count - 1; dbIdx >= 0; dbIdx--)
                {
                if (double.IsNaN(targets[dbIdx].RT))
                  {
                  targets.RemoveAt(dbIdx);
                  }
                }
              }
            }
          else if (m_clearRtIfUnused)
            {
            // If we don't have external RT but DB specified it
            // null it
            foreach (var target in targets)
              {
              // Once every RT is NaN, RtsDiffer treats all targets as having the same RT, so they
              // cannot split duplicates or groups.
              target.RT = double.NaN; 
              }
            }
          }

        if (targets.Count > 1)
          {
          // Get rid of duplicates (same formula and name with or without
          // same RT) and, if different RT file, expand the remaining set 
          // to one entry per RT-unique point 
          List<FbfTarget> uniqueTargets = UniqueByFormulaNameAndOptionalRt(targets, useRtCriterion);

          // Each remaining run of two or more targets with the same formula is pulled out and
          // collapsed into lead targets. Each lead lists the others in IsoformulaicTargets and
          // gets MaxHits raised so all of them can be reported.
          if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets)
            {
            List<List<FbfTarget>> isoformulaicTgtGroups = ExtractIsoformulaicTgtGroups(ref uniqueTargets);
            FbfTargetRtComparer rtComparer = new FbfTargetRtComparer();
            foreach (var isotgts in isoformulaicTgtGroups)
              {
              // Sort by time, collapse not-close-enough RT 
              if (isotgts.Count <= 1)
                {
                // A group of one is returned to the pool unchanged. ExtractIsoformulaicTgtGroups
                // only builds groups of two or more, so this guards the invariant rather than a
                // routine case.
                uniqueTargets.AddRange(isotgts);
                isotgts.Clear();
                continue;
                }
              // Extract those without time
              List<FbfTarget> noRtList = new List<FbfTarget>();
              List<FbfTarget> hasRtList = new List<FbfTarget>();
              // The backward walk empties isotgts while splitting it, so both lists end up in
              // reverse of their formula-sorted order.
              for (int fi = isotgts.Count - 1; fi >= 0; fi--)
                {
                FbfTarget target = isotgts[fi];
                isotgts.RemoveAt(fi);
                if (double.IsNaN(target.RT))
                  {
                  noRtList.Add(target);
                  }
                else
                  {
                  hasRtList.Add(target);
                  }
                }
              // The case when not scoring on rt is easy
              if (!m_fbfp.ScoreUsingRt || hasRtList.Count <= 1)
                {
                FbfTarget target;
                if (hasRtList.Count > 0)
                  {
                  target = hasRtList[0];
                  hasRtList.RemoveAt(0);
                  }
                else
                  {
                  target = noRtList[0];
                  noRtList.RemoveAt(0);
                  }
                target.IsoformulaicTargets = new List<FbfTarget>();
                target.IsoformulaicTargets.AddRange(noRtList);
                target.IsoformulaicTargets.AddRange(hasRtList);
                if (target.MaxHits <= target.IsoformulaicTargets.Count)
                  {
                  target.MaxHits = target.IsoformulaicTargets.Count + 1;
                  }
                uniqueTargets.Add(target);
                continue;
                }
              // Score on rt -- time ordering may split the isotared targets, so treat separately
              hasRtList.Sort(rtComparer);
              List<FbfTarget> rtBasedTargets = new List<FbfTarget>();
              while (hasRtList.Count > 0)
                {
                FbfTarget current = hasRtList[0];
                hasRtList.RemoveAt(0);
                double rt = current.RT;
                while (hasRtList.Count > 0)
                  {
                  if (hasRtList[0].RT - rt > 2.0 * m_fbfp.RtTolerance)
                    {
                    // split the groups
                    break;  
                    }
                  // Add this to the previous result as an isoformula as it is 
                  // within the rt tolerance
                  if (current.IsoformulaicTargets == null)
                    {
                    current.IsoformulaicTargets = new List<FbfTarget>();
                    }
                  current.IsoformulaicTargets.Add(hasRtList[0]);
                  rt = hasRtList[0].RT;
                  hasRtList.RemoveAt(0);
                  if (hasRtList.Count == 0)
                    {
                    break;
                    }
                  }
                rtBasedTargets.Add(current);
                }

              // Add the non-RT back. Note that they are not subject to RT 
              // windowing, so they are only helpful when they can fall within another RT
              // constraint or are the only hit
              if (noRtList.Count > 0)
                {
                // Each untimed target is appended to every RT group, so the same object can appear
                // in several IsoformulaicTargets lists.
                foreach (FbfTarget target in rtBasedTargets)
                  {
                  if (target.IsoformulaicTargets == null)
                    {
                    target.IsoformulaicTargets = new List<FbfTarget>();
                    }
                  target.IsoformulaicTargets.AddRange(noRtList);
                  }
                noRtList.Clear();
                }

              // Bump up MaxHits (only) if warranted, we know that we need to keep them
              foreach (FbfTarget target in rtBasedTargets)
                {
                if (target.IsoformulaicTargets == null) continue;
                // Count + 1 leaves room for the lead plus every isoformulaic target. For example,
                // three isoformulaic entries and MaxHits 2 become MaxHits 4, while a larger
                // MaxHits is kept.
                if (target.MaxHits <= target.IsoformulaicTargets.Count)
                  {
                  target.MaxHits = target.IsoformulaicTargets.Count + 1;
                  }
                }

              // Finally add these to the overall set 
              uniqueTargets.AddRange(rtBasedTargets);
              rtBasedTargets.Clear();
              }
            } // end if minimal ambiguity checks are being performed
          // Sort these as best we can for efficiency only
          uniqueTargets.Sort(new FbfTargetDbIdxComparer());
          targets = uniqueTargets;

          } // end if original unique did something (if ambiguity checks are being performed)
        } 
      catch (Exception)
        {
        throw;
        }
      return targets;
      }
    /// <summary>
    /// Sorts allTargets in place by formula and removes every run of two or more equal formulas
    /// into its own group, leaving only singletons in the list. For example, formulas A, A, B, C, C
    /// give groups [A, A] and [C, C], and allTargets becomes [B]. The ref parameter is the caller's
    /// list, so the caller sees the removals.
    /// </summary>
    private List<List<FbfTarget>> ExtractIsoformulaicTgtGroups(ref List<FbfTarget> allTargets)
      {
      List<List<FbfTarget>> isoformulaicTgtGroups = new List<List<FbfTarget>>();

          // Sort the remaining targets by formula to find duplicates
          allTargets.Sort(new FbfTargetFormulaComparer());

          int idx = 0;
          bool finished = false;
          while (!finished)
            {
            string tgtFormula = allTargets[idx].Formula;
            int numDuplicateTargets = 1;
            if (allTargets.Count > 1)
              {
              int i = idx + 1;
              // The scan stops at the first differing formula and steps back, so i is the last
              // index of the run. If it runs off the end, i equals Count and the decrement at 477
              // corrects the count. With A, A, B, i ends at 1 and the count is 2. With A, A, i
              // reaches 2, giving 3, which corrects to 2.
              for (; i < allTargets.Count; i++)
                {
                if (allTargets[i].Formula != tgtFormula)
                  {
                  i--;
                  break;
                  }
                }
              numDuplicateTargets = i - idx + 1;
              if (i >= allTargets.Count)
                {
                numDuplicateTargets--;
                }
              }
            if (numDuplicateTargets > 1)
              {
              List<FbfTarget> isotgts = allTargets.GetRange(idx, numDuplicateTargets);
              allTargets.RemoveRange(idx, numDuplicateTargets);
              isoformulaicTgtGroups.Add(isotgts);
              }
            else
              {
              // Just move ahead
              idx++;
              }
            // After a removal idx is left unchanged, because the next run has shifted into that
            // position.
            if (allTargets.Count == 0 || idx >= allTargets.Count)
              {
              finished = true;
              }
            }

      return isoformulaicTgtGroups;
      }
    #region Target retrieval functions
    /// <summary>
    /// Creates one NeutralFormula target per method formula, in Hill form with its lowest-isotope
    /// mass. A formula that fails to parse is not caught here.
    /// </summary>
    private List<FbfTarget> GetTargetsFromMethodFormulas()
      {
      List<FbfTarget> targets = new List<FbfTarget>();
      foreach (var formula in m_fbfp.SpecifiedFormulas)
        {
        FbfTarget tgt = new FbfTarget();
        tgt.MaxHits = m_fbfp.MaxCpdsPerTarget;
        tgt.TargetType = TargetType.NeutralFormula;
        Molecule mol = Molecule.Parse(formula);
        tgt.Formula = mol.HillFormula;
        tgt.NeutralMass = mol.LowestIsotopeMass;;
        targets.Add(tgt);
        }
      return targets;
      }
    /// <summary>
    /// Builds a single CpdTarget from the manually designated compound's best or first
    /// find-by-formula hit, and throws when the compound has no such results. Database row and RT
    /// come from the hit. Neutral mass comes from the compound's attributes, and the formula comes
    /// from the hit's bare formula.
    /// </summary>
    private List<FbfTarget> GetTargetsFromExistingCpd()
      {
      CpdDetailsFindByFormula cpdDetails = (from d in m_fbfp.ManualCompound.CpdDetailsList
                                            where d is CpdDetailsFindByFormula
                                            select d).FirstOrDefault() as CpdDetailsFindByFormula;
      IResultList rList = m_fbfp.ManualCompound.ResultList;
      IFbfResultList fList = rList.ResultOfType(typeof(IFbfResultList)) as IFbfResultList;
      if (fList == null || fList.Count == 0)
        {
        throw new Exception("Designated compound has no Find by Formula results");
        }
      IFbfResult r = fList.BestOrFirstHit;
        
      FbfTarget tgt = new CpdTarget();
      (tgt as CpdTarget).CpdDetails = cpdDetails;
  
      // Both useful, but do we know it is a database row inside?
      if (r.HasDbValues)
        {
        DatabaseTgt dbTgt = (tgt as DatabaseTgt);
        dbTgt.DatabaseRow = DataRowFromDatabaseTgt(r);
        // DatabaseIdx is fixed at 1 because only one target exists.
        dbTgt.DatabaseIdx = 1;
        }
      if (!double.IsNaN(r.DbRT))
        {
        tgt.RT = r.DbRT;
        }
     
      // The first attribute present wins, so ResultMolWeight takes precedence over Mass. The
      // unboxing cast requires the stored value to be a double.
      foreach (var idExpr in new ResultAttribute [] 
                              { ResultAttribute.ResultMolWeight, 
                                ResultAttribute.Mass})
        {
        if (m_fbfp.ManualCompound.ContainsValueFor(idExpr))
          {
          object val = ((IResultAttributes)m_fbfp.ManualCompound).Value(idExpr);
          tgt.NeutralMass = (double)val;
          break;
          }
        }


      // MaxHits equals the number of time range filters, so three filters allow three hits and no
      // filters allow none.
      tgt.MaxHits = m_fbfp.TimeRangeFilters.Count;
      if (!string.IsNullOrEmpty(r.BareFormula))
        {
        tgt.TargetType = TargetType.NeutralFormula;
        tgt.Formula = Molecule.Parse(r.BareFormula).HillFormula;
        }
      return new List<FbfTarget>() { tgt };
      }
    /// <summary>
    /// Reads the worklist's "MFC" sample data, where "Table1" must have exactly 5 columns. A read
    /// failure is reported as an older-version data file. The fourth column (index 3) of each row
    /// is split into items, and each item becomes a mass target if it is purely numeric and a
    /// formula target otherwise.
    /// </summary>
    private List<FbfTarget> GetTargetsFromWorklist()
      {
      DataSet mfcDataSet = null;
      try
        {
        mfcDataSet = m_fbfp.DataAccess.GetSampleData("MFC");
        }
      catch
        {
        FindCpdsUtilities.ThrowUserMessage(FindCpdsMessages.Msg_OlderVersionDataFile);
        }

      List<FbfTarget> targets = new List<FbfTarget>();
      List<string> texts = new List<string>();
      if (mfcDataSet != null)
        {
        DataTable table = mfcDataSet.Tables["Table1"];
        if (table != null)
          {
          if (table.Columns.Count != 5)
            {
            throw new ArgumentOutOfRangeException("The DataTable contains " + table.Columns.Count.ToString(CultureInfo.CurrentUICulture) +
                                                  " when expecting 5");
            }

          for (int row = 0; row < table.Rows.Count; row++)
            {
            string targetColumnText = table.Rows[row][3].ToString();
            List<string> subNames = ParseMfcColumnContents(targetColumnText);
            texts.AddRange(subNames);
            }
          }
        }
      foreach (string text in texts)
        {
        FbfTarget tgt = new FbfTarget();
        tgt.MaxHits = m_fbfp.MaxCpdsPerTarget;
        // For example, "180.06" becomes a NeutralMass target, while "C6H12O6" is parsed into a
        // NeutralFormula target with its lowest-isotope mass.
        if (IsSimpleNumber(text))
          {
          // The number is parsed with the invariant culture, matching the invariant '.' that
          // IsSimpleNumber accepts.
          double target = Convert.ToDouble(text, CultureInfo.InvariantCulture);
          tgt.NeutralMass = target;
          tgt.TargetType = TargetType.NeutralMass;
          }
        else
          {
          Molecule mol = Molecule.Parse(text);
          tgt.Formula = mol.HillFormula;
          tgt.NeutralMass = mol.LowestIsotopeMass;
          tgt.TargetType = TargetType.NeutralFormula;
          }
        targets.Add(tgt);
        }
      return targets;
      }
    #endregion Target retrieval functions
    /// <summary>
    /// Splits on ';' when the text contains one, and otherwise on the UI culture's list separator,
    /// which Convert.ToChar requires to be a single character. For example, "C6H12O6; 180.06" gives
    /// "C6H12O6" and "180.06". Empty pieces are dropped before trimming, so a piece of only spaces
    /// still yields an empty string.
    /// </summary>
    private List<string> ParseMfcColumnContents(string colString)
      {
      List<string> subStrings = new List<string>();
      char separator = Convert.ToChar(";", CultureInfo.CurrentUICulture);
      char[] separators = new char[1];
      if (colString.IndexOf(separator) >= 0)
        {
        separators[0] = separator;
        }
      else
        {
        CultureInfo currentCulture = CultureInfo.CurrentUICulture;
        separators[0] = Convert.ToChar(currentCulture.TextInfo.ListSeparator, currentCulture);
        }
      string[] subNamesArray = colString.Split(separators, StringSplitOptions.RemoveEmptyEntries);
      foreach (string item in subNamesArray)
        {
        string subName = item.Trim();
        subStrings.Add(subName);
        }
      return subStrings;
      }

    /// <summary>
    /// Returns true when every character is a digit or the invariant '.'. So "180.06" is true,
    /// while "-5" and "1e3" are false. An empty string is also true, because the loop never runs.
    /// Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
    /// </summary>
    private bool IsSimpleNumber(string strVal)
      {
      bool result = true;
      CultureInfo invariant = CultureInfo.InvariantCulture;
      char decimalSeparator = Convert.ToChar(invariant.NumberFormat.NumberDecimalSeparator, invariant);
      for (int i = 0; i < strVal.Length; i++)
        {
        char c = strVal[i];
        if (!Char.IsDigit(c) && c != decimalSeparator)
          {
          result = false;
          break;
          }
        }
      return result;
      }
    /// <summary>
    /// Sorts `all` in place by formula and walks runs of equal formula. Single targets are kept,
    /// and longer runs are reduced by name and RT, or by name alone. With two targets, the second
    /// is dropped only when formula, name and, if RT counts, RT all match, and the survivor's
    /// MaxHits becomes at least 2 when expansion is on.
    /// </summary>
    private List<FbfTarget> UniqueByFormulaNameAndOptionalRt(List<FbfTarget> all, bool rtAlsoDifferentiates)
      {
      if (all.Count <= 1)
        {
        return all;
        }
      if (all.Count == 2)
        {
        if (all[0].Formula != all[1].Formula
            || all[0].CpdName != all[1].CpdName
            || (rtAlsoDifferentiates && RtsDiffer(all[0].RT, all[1].RT)))
          {
          return all;
          }
        else
          {
          var retList = new List<FbfTarget>();
          if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets && all[0].MaxHits < 2)
            {
            all[0].MaxHits = 2;
            }
          retList.Add(all[0]);
          return retList;
          }
        }
      all.Sort(new FbfTargetFormulaComparer());
      int thisIdx=0;
      bool finished = false;
      List<FbfTarget> unique = new List<FbfTarget>();
      while (!finished)
        {
        string thisFormula = all[thisIdx].Formula;
        int numSameFormula = 1;
        if (thisIdx + 1 < all.Count)
          {
          // Run length is found as in ExtractIsoformulaicTgtGroups: the scan stops at the last
          // equal index, or the count is decremented after running off the end.
          int i = thisIdx + 1;
          for ( ; i < all.Count; i++)
            {
            if (all[i].Formula != thisFormula)
              {
              i--;
              break;  
              }
            }
          numSameFormula = i - thisIdx + 1;
          if (i >= all.Count)
            {
            numSameFormula--;
            }
          }
        // now look at subarray
        if (numSameFormula == 1)
          {
          unique.Add(all[thisIdx]);
          }
        else
          {
          List<FbfTarget> formulaSubset = all.GetRange(thisIdx, numSameFormula);
          // Within one formula, rtAlsoDifferentiates decides whether equal names with different
          // RTs remain separate targets.
          if (rtAlsoDifferentiates)
            {
            unique.AddRange(UniqueByNameAndRt(formulaSubset));
            }
          else
            {
            unique.AddRange(UniqueByName(formulaSubset));
            }
          }
        thisIdx += numSameFormula;
        if (thisIdx >= all.Count)
          {
          finished = true;
          }
        }
      return unique;
      }
    /// <summary>
    /// Within one formula run, sorts by compound name and hands each run of equal names to
    /// UniqueByRt, so targets are merged only when formula, name and RT all agree.
    /// </summary>
    private List<FbfTarget> UniqueByNameAndRt(List<FbfTarget> all)
      {
      if (all.Count <= 1)
        {
        return all;
        }
      if (all.Count == 2)
        {
        if (all[0].CpdName != all[1].CpdName
            || RtsDiffer(all[0].RT, all[1].RT))
          {
          return all;
          }
        else
          {
          var retList = new List<FbfTarget>();
          if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets && all[0].MaxHits < 2)
            {
            all[0].MaxHits = 2;
            }
          retList.Add(all[0]);
          return retList;
          }
        }
      all.Sort(new FbfTargetCpdNameComparer());
      int idx = 0;
      bool finished = false;
      List<FbfTarget> unique = new List<FbfTarget>();
      while (!finished)
        {
        // Advance to RT change 
        string thisName = all[idx].CpdName;
        int numSameName = 1;
        if (idx + 1 < all.Count)
          {
          int i = idx + 1;
          for (; i < all.Count; i++)
            {
            if (all[i].CpdName != thisName)
              {
              i--;
              break;
              }
            }
          numSameName = i - idx + 1;
          if (i >= all.Count)
            {
            numSameName--;
            }
          }
        // now look at subarray
        if (numSameName == 1)
          {
          unique.Add(all[idx]);
          }
        else
          {
          List<FbfTarget> nameSubset = all.GetRange(idx, numSameName);
          unique.AddRange(UniqueByRt(nameSubset));
          }
        idx += numSameName;
        if (idx >= all.Count)
          {
          finished = true;
          }
        }
      return unique;
      }
    /// <summary>
    /// Sorts by RT and keeps the first target of each run of equal RT, as judged by RtsDiffer. With
    /// expansion on, the kept target's MaxHits is raised to the run length. For example, RTs 2.0,
    /// 2.0 and 3.5 keep one 2.0 target, with MaxHits at least 2, plus the 3.5 target.
    /// </summary>
    private List<FbfTarget> UniqueByRt(List<FbfTarget> all)
      {
      if (all.Count <= 1)
        {
        return all;
        }
      if (all.Count == 2)
        {
        if (RtsDiffer(all[0].RT, all[1].RT))
          {
          return all;
          }
        else
          {
          if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets && all[0].MaxHits < 2)
            {
            all[0].MaxHits = 2;
            }
          return new List<FbfTarget>() { all[0] };
          }
        }
      all.Sort(new FbfTargetRtComparer());
      int thisIdx=0;
      bool finished = false;
      List<FbfTarget> unique = new List<FbfTarget>();
      while (!finished)
        {
        // Advance to RT change 
        double thisRt = all[thisIdx].RT;
        int numSameRt = 1;
        if (thisIdx + 1 < all.Count)
          {
          int i = thisIdx + 1;
          for ( ; i < all.Count; i++)
            {
            if (RtsDiffer(all[i].RT, thisRt))
              {
              i--;
              break;  
              }
            }
          numSameRt = i - thisIdx + 1;
          if (i >= all.Count)
            {
            numSameRt--;
            }
          }
        // MaxHits is only raised, never lowered, so an existing larger limit survives.
        if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets && all[thisIdx].MaxHits < numSameRt)
          {
          all[thisIdx].MaxHits = numSameRt;
          }
        unique.Add(all[thisIdx]);
        thisIdx += numSameRt;
        if (thisIdx >= all.Count)
          {
          finished = true;
          }
        }
      return unique;
      }
    /// <summary>
    /// Sorts by compound name and keeps the first target of each name run, ignoring RT. With
    /// expansion on, the kept target's MaxHits is raised to the run length, so 3 same-named targets
    /// leave one target with MaxHits of at least 3.
    /// </summary>
    private List<FbfTarget> UniqueByName(List<FbfTarget> all)
      {
      if (all.Count <= 1)
        {
        return all;
        }
      if (all.Count == 2)
        {
        if (all[0].CpdName != all[1].CpdName)
          {
          return all;
          }
        else
          {
          var retList = new List<FbfTarget>();
          if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets && all[0].MaxHits < 2)
            {
            all[0].MaxHits = 2;
            }
          retList.Add(all[0]);
          return retList;
          }
        }
      all.Sort(new FbfTargetCpdNameComparer());
      int thisIdx=0;
      bool finished = false;
      List<FbfTarget> unique = new List<FbfTarget>();
      while (!finished)
        {
        // Advance to RT change 
        string thisName = all[thisIdx].CpdName;
        int numSameName = 1;
        if (thisIdx + 1 < all.Count)
          {
          int i = thisIdx + 1;
          for ( ; i < all.Count; i++)
            {
            if (all[i].CpdName != thisName)
              {
              i--;
              break;  
              }
            }
          numSameName = i - thisIdx + 1;
          if (i >= all.Count)
            {
            numSameName--;
            }
          }
        if (m_fbfp.ExpandMaxCpdsForIsoformulaTargets && all[thisIdx].MaxHits < numSameName)
          {
          all[thisIdx].MaxHits = numSameName;
          }
        // now look at subarray
        unique.Add(all[thisIdx]);
        thisIdx += numSameName;
        if (thisIdx >= all.Count)
          {
          finished = true;
          }
        }
      return unique;
      }

    /// <summary>
    /// RTs are compared exactly with no tolerance, so 5.0 and 5.0000001 differ. Two missing RTs
    /// count as equal, so targets lacking RT collapse together.
    /// </summary>
    private bool RtsDiffer(double d1, double d2)
      {
      if (double.IsNaN(d1))
        {
        return (!double.IsNaN(d2)); // NaN different than not NaN, but NaNnosame as NaN
        }
      else if (double.IsNaN(d2))
        {
        return true;
        }
      return (d1 != d2);
      }
    /// <summary>
    /// Fills positive and negative ion targets for each target whose Stage is below
    /// IonSpeciesChecked, limited to the polarities the data file holds. Existing compounds use
    /// their own peak list for both polarities. Formula targets use the formula and neutral-mass
    /// targets use the mass, each with the per-polarity probable-species settings. IonPattern and
    /// Unspecified targets fall to the default and keep whatever ion targets they already have.
    /// </summary>
    private void AddIonSpeciesTargets(List<FbfTarget> targets)
      {
      IonSpeciesTargetFactory factory = new IonSpeciesTargetFactory();
      foreach (var tgt in targets)
        {
        // Stage is not advanced here, so this check relies on whatever sets Stage elsewhere.
        if (tgt.Stage >= FbfProcessingStage.IonSpeciesChecked)
          {
          continue;  // already there
          }
        switch (tgt.TargetType)
          {
          case TargetType.ExistingCompound:
            IMsPeakList peakList = (tgt as CpdTarget).CpdDetails.MsPeakList;
            if (m_fbfp.FileHasPositiveIonData)
              {
              tgt.PosIonTargets = factory.IonTargets(peakList);
              }
            if (m_fbfp.FileHasNegativeIonData)
              {
              tgt.NegIonTargets = factory.IonTargets(peakList);
              }
            break;
          case TargetType.NeutralFormula:
          case TargetType.CationFormula:
          case TargetType.AnionFormula:
            // A formula-type target must carry a formula, and one without it stops the whole run
            // with an exception rather than being skipped.
            if (tgt.Formula == null)
              {
              throw new Exception("Invalid target of type *Formula but with no formula");
              }
            else
              {
              if (m_fbfp.FileHasPositiveIonData)
                {
                tgt.PosIonTargets = factory.IonTargets(tgt.Formula, m_fbfp.PsetProbSpeciesPos);
                }
              if (m_fbfp.FileHasNegativeIonData)
                {
                tgt.NegIonTargets = factory.IonTargets(tgt.Formula, m_fbfp.PsetProbSpeciesNeg);
                }
              }
            break;
          case TargetType.NeutralMass:
            if (m_fbfp.FileHasPositiveIonData)
              {
              tgt.PosIonTargets = factory.IonTargets(tgt.NeutralMass, m_fbfp.PsetProbSpeciesPos);
              }
            if (m_fbfp.FileHasNegativeIonData)
              {
              tgt.NegIonTargets = factory.IonTargets(tgt.NeutralMass, m_fbfp.PsetProbSpeciesNeg);
              }
            break;
          default:
            continue;  // skip this step, try anyway
          }
        }
      }
    #endregion
     
    }
  }
