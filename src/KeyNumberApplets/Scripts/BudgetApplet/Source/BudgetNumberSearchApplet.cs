/*
 * Builds a search panel for budget numbers and turns what the user types into query operatives.
 * When the applet is set up, InitViewEx registers a component under an ID taken from the
 * qualified-name prefix. InitialLoad then lays out one edit box for each budget segment and binds
 * each box beneath that prefix. At search time, GetSearchParams locates the budget number inside
 * the registered component and adds a LIKE condition for each segment the user filled in. The
 * moniker and prefix fields are saved to and restored from applet state, so later requests rebuild
 * the same ID and bindings.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Resources
{
	public class BudgetNumberSearchApplet : BrowserSearchApplet
	{
		/// <summary>
		/// Points at the user control that holds the fifteen segment edit boxes, inside the base
		/// page folder.
		/// </summary>
		protected override string PageUrl
		{
			get {return base.PagePath + "/BudgetNumberSearchControl.ascx";}
		}
		/// <summary>
		/// These defaults apply until a container supplies a non-empty Bind in InitViewEx; after
		/// that, the values come back from state on later requests.
		/// </summary>
		private string m_strMoniker = "Welririx.Resources.BudgetNumber";
		private string m_strQualNamePrefix = "BudgetNumber";

		#region Construct

		public BudgetNumberSearchApplet()
		{
		}
		#endregion Construct

		#region Initialize
		protected override Result SetDefaultValues()
		{
			return base.SetDefaultValues();
		}

		/// <summary>
		/// When the container has a non-empty Bind, the container's binding and moniker replace the
		/// defaults, and this happens before the component is registered. MakeID then derives the
		/// list ID from the new prefix.
		/// </summary>
		public override Result InitViewEx(object key, UserControlContainer ucc) 
		{
			Result oResult = Result.Success;

			if (ucc.Bind!= null && ucc.Bind.Length > 0)
			{			
				m_strQualNamePrefix = ucc.Bind;
				m_strMoniker = ucc.Moniker;
			}

			if (oResult.IsSuccess)
			{						
				CompList.Add(m_strMoniker, MakeID());
			}

			return base.InitViewEx(key, ucc);
		}

		/// <summary>
		/// This overload has no container binding, so it registers the component using the current
		/// field values.
		/// </summary>
		public override Result InitViewEx(object oKey, string strContainerID)
		{
			Result oResult = Result.Success;

			if (oResult.IsSuccess)
			{						
				CompList.Add(m_strMoniker, MakeID());
			}

			oResult = base.InitViewEx(oKey, strContainerID);

			return oResult;
		}
	
		/// <summary>
		/// Segments load in position order, so each box's label shows the separator that belongs to
		/// the previous segment. Example: segment lengths 4 and 3 with separator "-" after the
		/// first give box 1 Left 10, Width 65 (4*15+0+5), and box 2 Left 85 (10+65+10), Width 60
		/// (3*15+1*10+5), label "-".
		/// </summary>
		protected override Result InitialLoad()
		{
			Result oResult = Result.Success;

			IBudgetSegmentDefCollection segments = (IBudgetSegmentDefCollection)NewComponent("Welririx.Resources.BudgetSegmentDefCollection");
				oResult = segments.LoadCollectionInPositionOrder();
			if (oResult.IsSuccess)
			{
				int intX = 10;
				int intY = 10;
				string strName;
				string strSeparator = "";
				EditBox ebCur;
				foreach (IBudgetSegmentDef oSegment in segments)
				{
					// Box names end in the segment position, so only positions that match an
					// existing SearchEdit_EditBoxN control are shown.
					strName = GetDecoratedName("SearchEdit_EditBox" + oSegment.Position.ToString());
					if (strName.Length > 0)
					{							
						ebCur = (EditBox)FindControl(strName);
						if (ebCur != null)
						{
							ebCur.Enabled = true;
							ebCur.Visible = true;
							ebCur.LabelText = strSeparator;
							ebCur.LabelOffset = strSeparator.Length * 10;				
							ebCur.MaxLength = oSegment.Length;
							ebCur.Width=oSegment.Length * 15 + strSeparator.Length * 10 + 5;
							ebCur.Left = intX.ToString();
							ebCur.Top = intY.ToString();
							intX = intX + (int)ebCur.Width.Value + 10;

							// The separator is read only after this box is placed, so it becomes
							// the label of the next box.
							strSeparator = oSegment.Separator;					
							ebCur.Moniker = m_strMoniker;
							// Prefixing the binding points the box at the budget number nested
							// under the qualified name.
							ebCur.Bind=m_strQualNamePrefix + "." + ebCur.Bind;
							
						}
					}
				}
			}
			
			return oResult;
		}
		#endregion Initialize

		#region State Management
		protected override Result RetrieveStateSettings()
		{
			Result oResult = base.RetrieveStateSettings();
			if (oResult.IsSuccess)
			{
				// The cast assumes both values were saved by SaveStateSettings on an earlier
				// request.
				m_strMoniker = (string)GetStateValue("m_strMoniker");
				m_strQualNamePrefix = (string)GetStateValue("m_strQualNamePrefix");				
			}
			return oResult;
		}

		protected override void SaveStateSettings(bool final)
		{
			base.SaveStateSettings(final);
			SaveStateValue("m_strMoniker",m_strMoniker);
			SaveStateValue("m_strQualNamePrefix",m_strQualNamePrefix);							
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("m_strMoniker");
			ClearStateValue("m_strQualNamePrefix");						
		}
		#endregion State Management

		#region Search Methods
		/// <summary>
		/// On failure, data is set to null so that the out parameter is always assigned.
		/// </summary>
		public override Result DoSearch(out DataSetPager data)
		{
			Result oResult = Result.Success;
			
			DBOperativeCollection oSelect = new DBOperativeCollection();
			DBOperativeCollection oWhere = new DBOperativeCollection();
			DBOperativeCollection oOrder = new DBOperativeCollection();
			
			oResult = GetSearchParams(oSelect,oWhere,oOrder,false);
			if (oResult.IsSuccess)
			{
				oResult = GetSearchResults(out data,oSelect,oWhere);
			}
			else
			{
				data = null;
			}
			return oResult;	
		}

		/// <summary>
		/// With bKeysOnly true, only the key column is selected; otherwise the Code column is
		/// selected first.
		/// </summary>
		public override Result GetSearchParams(DBOperativeCollection oSelect,DBOperativeCollection oWhere,DBOperativeCollection oOrder,bool bKeysOnly)
		{
			Result oResult = Result.Success;
			
			IBudgetNumber oSearch = (IBudgetNumber)FindBudgetProperty(CompList.GetByID(MakeID()));			

			// The alias is the part between the first dot and the last dot of the moniker. For
			// example, "Welririx.Resources.BudgetNumber" gives "Resources.BudgetNumber" and then
			// "Resources".
			string strM = m_strMoniker.Substring(m_strMoniker.IndexOf(".") + 1);
			string strAlias = strM.Substring(0,strM.LastIndexOf(".") );


			if (oSelect != null)
			{
				if (!bKeysOnly)
				{
					oSelect.Add(new IDOperativeByCommonID(strAlias,m_strQualNamePrefix + ".Code"));
				}
				oSelect.Add(new IDOperativeByCommonID(strAlias,m_strQualNamePrefix + ".BudgetNumberKey"));
			}
			
			// A segment adds a condition only when its code is non-empty, so if every segment is
			// blank the WHERE collection gains nothing.
			if (oWhere != null)
			{
				if (oSearch.Segment1.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment1",ComparisonOperator.Like,oSearch.Segment1.Code));			
				if (oSearch.Segment2.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment2",ComparisonOperator.Like,oSearch.Segment2.Code));
				if (oSearch.Segment3.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment3",ComparisonOperator.Like,oSearch.Segment3.Code));
				if (oSearch.Segment4.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment4",ComparisonOperator.Like,oSearch.Segment4.Code));
				if (oSearch.Segment5.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment5",ComparisonOperator.Like,oSearch.Segment5.Code));
				if (oSearch.Segment6.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment6",ComparisonOperator.Like,oSearch.Segment6.Code));
				if (oSearch.Segment7.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment7",ComparisonOperator.Like,oSearch.Segment7.Code));
				if (oSearch.Segment8.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment8",ComparisonOperator.Like,oSearch.Segment8.Code));
				if (oSearch.Segment9.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment9",ComparisonOperator.Like,oSearch.Segment9.Code));
				if (oSearch.Segment10.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment10",ComparisonOperator.Like,oSearch.Segment10.Code));
				if (oSearch.Segment11.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment11",ComparisonOperator.Like,oSearch.Segment11.Code));
				if (oSearch.Segment12.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment12",ComparisonOperator.Like,oSearch.Segment12.Code));
				if (oSearch.Segment13.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment13",ComparisonOperator.Like,oSearch.Segment13.Code));
				if (oSearch.Segment14.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment14",ComparisonOperator.Like,oSearch.Segment14.Code));
				if (oSearch.Segment15.Code.Length > 0)
					oWhere.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Segment15",ComparisonOperator.Like,oSearch.Segment15.Code));
			}


			if (oOrder != null)
			{
				// order by budget number
				oOrder.Add(new IDOperative(strAlias,m_strQualNamePrefix + ".Code"));
			}

			return oResult;
		}
		#endregion

		#region Private Methods		
		/// <summary>
		/// The key is set before LoadByKey. If no budget number is found, the method returns
		/// Success without loading.
		/// </summary>
		private Result LoadBudgetNumber(int intBudgetKey)
		{
			Result oResult = Result.Success;
						
			IBudgetNumber oBudgetNumber = null;

			IComponent oOuter = CompList.GetByID(MakeID());

			oBudgetNumber  = (IBudgetNumber)FindBudgetProperty(oOuter);
			
			if (oBudgetNumber != null)
			{
				oBudgetNumber.BudgetNumberKey = intBudgetKey;
				oResult = oBudgetNumber.LoadByKey();
			}
			return oResult;
		}

		/// <summary>
		/// Returns the first part of a dotted prefix, so "Order.BudgetNumber" gives "Order". A
		/// prefix with no dot, or exactly "Budget", is returned as it is.
		/// </summary>
		private string MakeID()
		{
			if (!m_strQualNamePrefix.Equals("Budget") && m_strQualNamePrefix.IndexOf(".") > -1)
			{
				int dotPos = m_strQualNamePrefix.IndexOf(".");
				return m_strQualNamePrefix.Substring(0,dotPos);
			}
			else
			{
				return m_strQualNamePrefix;
			}
		}

		/// <summary>
		/// Walks the dotted prefix below the registered component. The first part is skipped
		/// because it names the component itself, as in MakeID. For "Order.Lines.BudgetNumber", the
		/// walk reads property "Lines" and then "BudgetNumber", and stops at the first
		/// IBudgetNumber it finds.
		/// </summary>
		private IComponent FindBudgetProperty(IComponent o)
		{			
			IComponent oInner = null;
			if (o is IBudgetNumber )
			{
				oInner = o;
			}			
			else
			{
				int dotPos = m_strQualNamePrefix.IndexOf(".");
				string prop = m_strQualNamePrefix.Substring(0,dotPos);
				string qualName = m_strQualNamePrefix.Substring(dotPos+1);

				IComponent oTemp = o;
				while (!(oTemp is IBudgetNumber))
				{
					dotPos = qualName.IndexOf(".");
					if (dotPos > -1)
					{
						prop = qualName.Substring(0, dotPos);
						qualName = qualName.Substring(dotPos+1);
					}
					else
					{
						prop = qualName;
					}
					oTemp = (IComponent)oTemp.GetProperty(prop);
					// A missing property ends the walk, and the method returns null.
					if (oTemp == null)
						break;
					// Only the first item of a collection is followed.
					if (oTemp is ComponentCollection)
						oTemp = ((ComponentCollection)oTemp)[0];
				}
				oInner = oTemp;
			}
			return oInner;
		}
		#endregion
	}
}
