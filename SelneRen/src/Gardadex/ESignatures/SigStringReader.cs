using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelneRen.Gardadex.ESignatures
{
	public class SigStringReader
	{
		#region Members and Constructor

		// Upper and lower sides of the rectangle that the signature fits in
		PointF upperLeft = new Point(int.MaxValue, int.MaxValue);
		PointF lowerRight = new Point(int.MinValue, int.MinValue);

		char[] WhiteSpaceChars = new char[] { ' ', '\r', '\n' };

		ArrayList points = new ArrayList(); // holds Points
		ArrayList strokes = new ArrayList(); // holds ArrayLists of indices

		int position = 0;
		int lineNumber = 1;
		string sigString = "";

		public SigStringReader()
		{

		}

		#endregion

		#region Utility Functions

		public void Clear()
		{
			// Reset the rectangle
			upperLeft = new Point(int.MaxValue, int.MaxValue);
			lowerRight = new Point(int.MinValue, int.MinValue);

			// Empty the current buffer
			points.Clear();

			for (int i = 0; i < strokes.Count; i++)
			{
				ArrayList ar = (ArrayList)strokes[i];
				ar.Clear();
			}

			strokes.Clear();
		}

		private void SkipWhitespace()
		{
			char ch = GetCharAt(sigString, position);
			// Every character is stored as two hex digits, so the decoded length is half the
			// string length. The loop stops one character before the end.
			if( Char.IsWhiteSpace( ch ) && position + 1 < sigString.Length / ( 8 / 4 ) )
			{
				do
				{
					position ++;
					if(ch == '\n') 
						lineNumber ++;
					ch = GetCharAt(sigString, position);
				}
				while(Char.IsWhiteSpace(ch) && position + 1 < sigString.Length / ( 8 / 4 ));
			}
		}
		public static char GetCharAt(string inString, int position)
		{
			// Decoding takes the two hex digits at 2*position. Subtracting 7 maps 'A'-'F' to
			// 10-15; only uppercase digits are decoded correctly.
			int charOffset = 2 * position;
			int firstHexChar = 0;
		  firstHexChar = inString[charOffset] - '0';
			if(firstHexChar > 9)
				firstHexChar = firstHexChar - 7;

			int secondHexChar = 0;
		    secondHexChar = inString[charOffset + 1] - '0';
			if (secondHexChar > 9)
				secondHexChar = secondHexChar - 7;

			int hexValue = firstHexChar * 16 + secondHexChar;

			return (char)hexValue;
		}

		private void SkipToLine(int lineNumber)
		{
			if (this.lineNumber == lineNumber)
				return;
			
			char ch = GetCharAt(sigString, position);
			if(Char.IsWhiteSpace(ch) && position + 1 < sigString.Length / ( 8 / 4 ))
			{
				do
				{
					position ++;
					if(ch == '\n') 
						this.lineNumber ++;
					ch = GetCharAt(sigString, position);
				}
				while(this.lineNumber < lineNumber && position + 1 < sigString.Length / ( 8 / 4 ) );
			}
		}

		private int GetIntFromChar(char inChar)
		{
			int ii = Convert.ToInt32(inChar);
			ii -= '0'; // Gives the int value
			return ii;
		}

		private int ReadInteger()
		{
			SkipWhitespace();
			int returnValueInt = 0;
			char currentChar;
			while (true)
			{
				currentChar = GetCharAt(sigString, position);
				if(Char.IsWhiteSpace(currentChar))
					break;
				returnValueInt = returnValueInt * 10 + GetIntFromChar(currentChar);
				// Stops at the end of the decoded data, which is half the string length, so a last
				// number with no trailing whitespace still ends.
				if (position + 1 == sigString.Length / ( 8 / 4 ))
					break;
				position ++;
			}
			return returnValueInt;
		}

		#endregion

		#region Public Redraw and Processing Functions

		public void StrokeSignature(Graphics grfx, Pen pen, Rectangle SignatureArea)
		{
			try
			{
                lock (points) 
				{
					grfx.FillRectangle(Brushes.White, SignatureArea);

					if( points.Count == 0 )
						return ;

					// This calculates how large the scale factor must be to fit the
					// entire signature into the signature area
					SizeF size = new SizeF(lowerRight.X - upperLeft.X, lowerRight.Y - upperLeft.Y);
					// Uniform scale to fit the bounding box into the area. A zero-width or
					// zero-height box gives an infinite ratio, and Min then picks the other one.
					float widthRatio = SignatureArea.Width / size.Width;
					float heightRatio = SignatureArea.Height / size.Height;
					float factor = Math.Min(widthRatio, heightRatio);
					// This moves the signature to the origin
					float widthOffset = 0 - upperLeft.X;
					float heightOffset = 0 - upperLeft.Y;

					/*
					 * Strokes is organized as a bunch of strokes,
					 * which are arraylists containing pointers to the points
					 * that constitute it.
					 * 
					 * Hence, strokes.Count = number of strokes
					 * strokes[0].Count = number of points in first stroke
					 * strokes[0][0] = first point in first stroke
					 */
					for (int i = 0; i < strokes.Count; i++) 
					{
						ArrayList currentStroke = (ArrayList)strokes[i];
						if (currentStroke.Count == 0)
							continue;
						Point prev = (Point)currentStroke[0];
						for (int j = 1; j < currentStroke.Count; j++) 
						{
							Point thisPoint = (Point)currentStroke[j];
							int x1 = SignatureArea.X + (int)((prev.X + widthOffset) * factor);
							int y1 = SignatureArea.Y + (int)((prev.Y + heightOffset) * factor);
							int x2 = SignatureArea.X + (int)((thisPoint.X + widthOffset) * factor);
							int y2 = SignatureArea.Y + (int)((thisPoint.Y + heightOffset) * factor);
							grfx.DrawLine(pen, x1, y1, x2, y2);
							prev = thisPoint;
						}
					}
				}
			}
			catch(Exception ex)
			{
				if (ShellLib.Globals.HasMainWindow)
					ShowError("Error Drawing Signature\r\n" + ex.Message + "\r\n" + ex.StackTrace);
				ShellLib.Globals.HandleUnexpectedError(ex);
			}
		}

		/// <summary>
		/// The error window is WPF, so it is reached only where the shell window exists.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void ShowError(string text)
		{
			Shell.ErrorShow.Show(text);
		}

		// Convenience method
		public bool ShouldProcessSignature(int NumberOfPoints)
		{
			// True whenever the point count differs, so the caller reparses only when new points
			// have arrived.
			if (NumberOfPoints == points.Count)
				return false;
			return true;
		}
		public void ProcessSignatureString(string sigString)
		{
			try
			{
                lock (points)
				{
					if (sigString.Length == 0)
						return;

					position = 0;
					lineNumber = 1;
					this.sigString = sigString;

					// The header holds the point count and then the stroke count; each point is an
					// X Y pair on its own line after the two header lines.
					int totalPoints = ReadInteger();
					int numStrokes = ReadInteger();

					// Read additional points
					int pointsCount = points.Count;

					// Parsing is incremental: points already read are kept, and reading resumes at
					// the line of the first new point (header lines plus one).
					if (pointsCount < totalPoints)
					{
						SkipToLine(pointsCount + 2 + 1);

						for (int i = pointsCount; i < totalPoints; i++)
						{
							Point currentPoint = new Point(ReadInteger(), ReadInteger());

							points.Add(currentPoint);

							upperLeft.X = Math.Min(currentPoint.X, upperLeft.X);
							upperLeft.Y = Math.Min(currentPoint.Y, upperLeft.Y);
							lowerRight.X = Math.Max(currentPoint.X, lowerRight.X);
							lowerRight.Y = Math.Max(currentPoint.Y, lowerRight.Y);
						}

						// Read strokes
						int[] strokeIndices = new int[numStrokes];
						for (int i = 0; i < strokeIndices.Length; i++)
						{
							strokeIndices[i] = ReadInteger();
						}

						// Convert into arraylists
						int newStrokes = numStrokes - strokes.Count;
						for (int i = 0; i < newStrokes; i++)
							strokes.Add(new ArrayList());


						// pointCounter walks through points in order. Existing strokes are only
						// extended to their new length, computed from consecutive start indices;
						// the last stroke runs to the total point count.
						for (int i = 0, pointCounter = 0; i < strokes.Count; i++)
						{
							ArrayList currentStroke = (ArrayList)strokes[i];
							pointCounter += currentStroke.Count;

							int strokeLength = totalPoints - strokeIndices[i];

							if (i + 1 < numStrokes)
							{
								strokeLength = strokeIndices[i + 1] - strokeIndices[i];
							}

							if (strokeLength != currentStroke.Count)
							{
								for (int j = currentStroke.Count; j < strokeLength; j++)
								{
									// abort loading the signature
									if (Debug.Assert((points.Count - 1 < pointCounter), "pointcounter exceeds number of points which would result in an indexoutofrange exception"))
										break;
									currentStroke.Add(points[pointCounter]);
									pointCounter ++;
								}
							}
						}

						/*
						 * Now, points is a friendly list of all the points in this signature,
						 * stroke is a list of strokes, each stroke is a list of pointers to
						 * the points in this signature, such as:
						 *
						 * each row is a stroke
						 * each row item is a reference to a point in "points"
						 * ---------------------------------------
						 * |      stroke 1                       |
						 * | [ref to pnt 1, ref to pnt 2, ... ]  |
						 * ---------------------------------------
						 * |      stroke 2                       |
						 * | [ref to pnt 1, ref to pnt 2, ... ]  |
						 * ---------------------------------------
						 * 
						 */
					}
				}
			}
			catch(Exception ex)
			{
				if (ShellLib.Globals.HasMainWindow)
					ShowError("Error Processing Signature String\r\n" + ex.Message + "\r\n" 
					+ ex.StackTrace + "\r\n\r\n" + sigString);
				ShellLib.Globals.HandleUnexpectedError(ex);
			}
		}

		#endregion

	}
}
