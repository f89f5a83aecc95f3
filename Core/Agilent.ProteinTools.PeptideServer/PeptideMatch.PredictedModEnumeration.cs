/*
 * Enumerates combinations of predicted modifications over sites and groups modifications into
 * helper collections. ModEnumerator advances an odometer-style vector with one value per site,
 * where each value runs from 0 to the count of allowed mods there. Equivalent sites are kept
 * non-decreasing along their chain. Init must run before AdvanceToNext. ModSet counts mods to give
 * masses and a label, and ModSetEqualityComparer compares sets by content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Agilent.MassSpectrometry.DataAnalysis;

namespace Agilent.ProteinTools.PeptideServer
{
	public partial class PeptideMatch : IMatchMgr, IInterruptAlgorithm
	{
		#region predicted mod decorator

		private partial class PredictedModDecorator
		{
			#region mod enumerator

			private partial class ModEnumerator
			{
				/// <summary>
				/// Resets to the all-zero vector, one entry per position, and counts it as the
				/// first enumeration.
				/// </summary>
				public void Init()
				{
					CurrentEnumeration.Clear();
					CurrentEnumeration.AddRange(AllowedPredictedModsList.Select((t, i) => 0));
					NumEnumerated = 1;
				}

				public bool AdvanceToNext()
				{
					// Increments from the last position like an odometer; an empty list would make
					// m -1 here.
					int m = CurrentEnumeration.Count - 1;

					CurrentEnumeration[m]++;

					// A value may equal the mod count at its position, giving N+1 values; beyond
					// that it wraps to 0 and carries left. Example: counts [1,2], state [0,2]
					// becomes [1,0]. Returning false means every position carried out, leaving all
					// zeros.
					while (CurrentEnumeration[m] > GetNumAllowedPredictedModsAtPosition(m))
					{
						CurrentEnumeration[m] = 0;

						m--;

						if (m < 0)
						{
							return false;
						}

						CurrentEnumeration[m]++;
					}
					#region set all previous mods at equivalent sites


					// Walks each position's chain through NextEquivalentSite until a negative
					// index, raising each later site to at least the value before it. Example:
					// chain 0→2 with state [1,0,0] becomes [1,0,1].
					for (int j = 0; j < CurrentEnumeration.Count; j++)
					{
						int i = j;

						for (int k = NextEquivalentSite[i]; k >= 0; k = NextEquivalentSite[k])
						{
							if (CurrentEnumeration[k] < CurrentEnumeration[i])
							{
								CurrentEnumeration[k] = CurrentEnumeration[i];
							}

							i = k;
						}
					}

					#endregion

					// Counted only on success, so it includes the initial vector from Init.
					NumEnumerated++;

					return true;
				}

				private int GetNumAllowedPredictedModsAtPosition(int position)
				{
					// A null list counts as no allowed mods, so only 0 is possible there.
					if (AllowedPredictedModsList[position] == null)
					{
						return 0;
					}

					return AllowedPredictedModsList[position].Count;
				}

				public int GetNumPermutations()
				{
					// Product of (count+1) over positions, e.g. counts 1 and 2 give 2*3 = 6; the
					// equivalent-site raising in AdvanceToNext is not reflected here.
					int numPermutations = 1;

					for (int i = 0; i < AllowedPredictedModsList.Count; i++)
					{
						numPermutations *= GetNumAllowedPredictedModsAtPosition(i) + 1;
					}
					return numPermutations;
				}

				public string GetNumPermutationsDetails()
				{
					// Counts 1 and 2 give "2*3*", with a trailing asterisk.
					string s = "";

					for (int i = 0; i < AllowedPredictedModsList.Count; i++)
					{
						s = s + (GetNumAllowedPredictedModsAtPosition(i) + 1) + '*';
					}

					return s;
				}

				public void PrintCurrentEnumeration(TextWriter textWriter)
				{
					// Values are written without separators, so a value of 10 or more reads like
					// two digits.
					foreach (int i in CurrentEnumeration)
					{
						textWriter.Write(i);
					}

					textWriter.WriteLine();
				}
			}

			#endregion

			#region siteType to modifications dictionary

			private class SiteTypeToModificationsDictionary : Dictionary<char, List<ModificationInfo>>
			{
				public void AddMod(char siteType, ModificationInfo mod)
				{
					List<ModificationInfo> modList;

					if (TryGetValue(siteType, out modList))
					{
						modList.Add(mod);
					}
					else
					{
						modList = new List<ModificationInfo>() { mod };

						Add(siteType, modList);
					}
				}

				public List<ModificationInfo> GetModList(char siteType)
				{
					List<ModificationInfo> modList;

					if (TryGetValue(siteType, out modList))
					{
						return modList;
					}

					// Callers must handle null for a site type with no mods.
					return null;
				}
			}

			#endregion // siteType to modifications dictionary

			#region site to modifications dictionary

			private class SiteToModificationsDictionary : Dictionary<string, List<ModificationInfo>>
			{
				public void SetNull(string site)
				{
					// Keeps the key but clears its list; an absent site is not added.
					if (ContainsKey(site))
					{
						this[site] = null;
					}
				}
			}

			#endregion // site to modifications dictionary

			#region mod set

			private class ModSet : Dictionary<ModificationInfo, int>
			{
				/// <summary>
				/// Shared by all ModSet instances; GetString resets it before building.
				/// </summary>
				private static readonly StringBuilder _stringBuilder = new StringBuilder();

				public void AddMod(ModificationInfo mod)
				{
					if (ContainsKey(mod))
					{
						this[mod]++;
					}
					else
					{
						Add(mod, 1);
					}
				}

				public double GetDeltaMass()
				{
					// Each mass is multiplied by its count, e.g. a +16 mod present twice adds 32.
					return this.Sum(keyValuePair => keyValuePair.Key.DeltaMass * keyValuePair.Value);
				}

				public double GetDeltaAvgMass()
				{
					return this.Sum(keyValuePair => keyValuePair.Key.DeltaAvgMass * keyValuePair.Value);
				}

				public string GetString()
				{
					_stringBuilder.Length = 0;

					foreach (KeyValuePair<ModificationInfo, int> keyValuePair in this)
					{
						ModificationInfo modificationInfo = keyValuePair.Key;
						int modCount = keyValuePair.Value;

						if (_stringBuilder.Length > 0)
						{
							_stringBuilder.Append(";");
						}

						_stringBuilder.Append(modCount.ToString());
						_stringBuilder.Append("*");
						_stringBuilder.Append(modificationInfo.Name);
						_stringBuilder.Append("(");

						// Only positive deltas get an explicit plus; negatives carry their own
						// minus, e.g. "2*Name(+16)".
						if (modificationInfo.DeltaMass > 0)
						{
							_stringBuilder.Append("+");
						}

						_stringBuilder.Append(modificationInfo.DeltaMass.ToString());
						_stringBuilder.Append(")");
					}

					return _stringBuilder.ToString();
				}

				public ModSet Clone()
				{
					// The copy has its own counts but refers to the same ModificationInfo objects.
					ModSet modSet = new ModSet();

					foreach (KeyValuePair<ModificationInfo, int> keyValuePair in this)
					{
						modSet.Add(keyValuePair.Key, keyValuePair.Value);
					}

					return modSet;
				}
			}

			#endregion // mod set

			#region mod set equality comparer

			private class ModSetEqualityComparer : IEqualityComparer<ModSet>
			{
				public bool Equals(ModSet modSet1, ModSet modSet2)
				{
					if (modSet1.Count != modSet2.Count)
					{
						return false;
					}

					foreach (KeyValuePair<ModificationInfo, int> keyValuePair in modSet1)
					{
						int modCount;

						if (!modSet2.TryGetValue(keyValuePair.Key, out modCount))
						{
							return false;
						}

						if (modCount != keyValuePair.Value)
						{
							return false;
						}
					}

					return true;
				}

				public int GetHashCode(ModSet modSet)
				{
					int hash = 0;

					foreach (KeyValuePair<ModificationInfo, int> keyValuePair in modSet)
					{
						// Summing makes the hash independent of enumeration order, matching
						// Equals.
						hash += keyValuePair.Key.Hash * keyValuePair.Value;
					}

					return hash;
				}
			}

			#endregion // mod set equality comparer
		}

		#endregion // predicted mod decorator
	}
}
