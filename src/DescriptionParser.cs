/*
 * Replaces each ${formula} placeholder in a description with the number its formula gives against
 * a parameter dictionary. It finds up to ten placeholders left to right into static arrays. Then
 * it substitutes them in order through ContentFormulaParser, so the string grows or shrinks as it
 * goes. Every call reuses the same shared buffers.
 */
using GalriVo;
using GalriVo.Inverse;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
	public class DescriptionParser
	{
		private static readonly int m_MaxFormulaKeyWordCount = 10;
		
		/// <summary>
		/// Positions of each placeholder's "${" and closing "}", indexed by placeholder order.
		/// </summary>
		private static int[]    m_Start = new int[m_MaxFormulaKeyWordCount];
		private static int[]    m_End = new int[m_MaxFormulaKeyWordCount];
		private static string[] m_MatchedWithKeyString = new string[m_MaxFormulaKeyWordCount];
		private static string[] m_MatchedString = new string[m_MaxFormulaKeyWordCount];
		private static string[] m_ResultString = new string[m_MaxFormulaKeyWordCount];

		public DescriptionParser()
		{
		}
		
		/// <summary>
		/// Parses the description.
		/// </summary>
		/// <returns>The description.</returns>
		/// <param name="description">Description.</param>
		/// <param name="parameters">Parameters.</param>
		public static string ParseDescription( string description, Dictionary<string, float> parameters )
		{
			if( string.IsNullOrEmpty( description ) || parameters == null )
			{
				return( string.Empty );
			}

			int length = description.Length;
			int index = 0;//The number of effect key word.
			
			if( description.Contains("${") )
			{
				m_Start[0] = description.IndexOf("${", 0);
				m_End[0] = description.IndexOf ("}", 0);
				m_MatchedWithKeyString[0] = description.Substring(m_Start[0], (m_End[0] - m_Start[0] + 1));
				// Strips the two-character "${" prefix and the "}" suffix, e.g. "${atk}" (length
				// 6) gives Substring(2, 3) = "atk".
				m_MatchedString[0] = m_MatchedWithKeyString[0].Substring(2, (m_MatchedWithKeyString[0].Length - 3));
				
				for (int i = 1; i < m_MaxFormulaKeyWordCount; i++) 
				{
					m_Start[i] = description.IndexOf("${", (m_End[i - 1] + 1));
					if (m_Start[i] == -1)
					{
						// index becomes the number of placeholders found; with a single
						// placeholder the search at i = 1 fails and index is 1.
						index = i; //Note the total index of effect keyword.
						break;
					}
					
					// The closing brace is searched after the previous one, so braces pair with
					// each "${" in order.
					m_End[i] = description.IndexOf("}", (m_End[i - 1] + 1));
					m_MatchedWithKeyString[i] = description.Substring(m_Start[i], (m_End[i] - m_Start[i] + 1));
					m_MatchedString[i] = m_MatchedWithKeyString[i].Substring(2, (m_MatchedWithKeyString[i].Length - 3));
				}
				
				for (int i = 0; i < index; i++) 
				{
					if (m_MatchedString[i] != null)
					{
						// Shifts the stored positions by how much earlier replacements changed the
						// length: in "${a} x ${b}", replacing "${a}" with "2" shortens it by 3, so
						// the second placeholder moves from 7 to 4.
						m_Start[i] -= (length - description.Length);
						m_End[i] -= (length - description.Length);

						ContentFormulaParser parser = new ContentFormulaParser( m_MatchedString[i] );

						// Get Value
						float value = parser.GetValue( parameters );
						m_ResultString[i] = value.ToString();

						description = description.Remove(m_Start[i], (m_End[i] - m_Start[i] + 1)).Insert(m_Start[i], m_ResultString[i]);
					}
					else
					{
						break;
					}
				}
			}
			
			return( description );
		}
	}
}
