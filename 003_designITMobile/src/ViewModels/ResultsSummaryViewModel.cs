/*
 * Drives a results list that can be filtered by depth. The constructor shows the design's refined
 * results and keeps a separate copy of them in mOrigRefinedResults. It builds DepthOptions as
 * "Optimised", then the design's depths as text, then "All". SetDepthOption takes one of those
 * strings and swaps ResultsItems with a single ReplaceRange: the refined results for "Optimised",
 * every passed result for "All", and one depth's results otherwise. ViewMember forwards a selected
 * result to the ItemDetailSelected subscribers.
 */
using solsaFen.Engineering_Simple;
using designIT_Mobile.Helpers;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace designIT_Mobile.ViewModels
{
  public class ResultsSummaryViewModel
  {
    calsavikCS_SimpleDesign mSimple;

    public ObservableRangeCollection<calsavikCS_SimpleCalcResults> ResultsItems { get; set; }
    public ObservableRangeCollection<calsavikCS_SimpleCalcResults> mOrigRefinedResults { get; set; }
    public ObservableRangeCollection<String> DepthOptions { get; set; }

    public EventHandler<EventArgs<calsavikCS_SimpleCalcResults>> ItemDetailSelected;
    Command mViewMember;

    public ResultsSummaryViewModel(calsavikCS_SimpleDesign simple)
    {
      mSimple = simple;

      ResultsItems = new ObservableRangeCollection<calsavikCS_SimpleCalcResults>(); //the items that are being displayed - both orig and all panels. 
      mOrigRefinedResults = new ObservableRangeCollection<calsavikCS_SimpleCalcResults>(); //a referennce of the orig refined results.
      //load up the defaults
      foreach (calsavikCS_SimpleCalcResults item in mSimple.RefinedResults)
      {
        ResultsItems.Add(item);
        mOrigRefinedResults.Add(item);
      }

      DepthOptions = new ObservableRangeCollection<string>();
      List<int> intOptions = new List<int>();
      foreach (int i in simple.GetDepthOptions())
      {
        intOptions.Add(i);
      }
      //now we have a list of depths, we need to add the remainging depth options
      DepthOptions.Add("Optimised");

      // Depths are listed in ascending order. For example, depths 300, 200 and 250 appear as 200,
      // 250 and 300 between the two fixed entries.
      intOptions.Sort();
      foreach (int i in intOptions)
      {
        DepthOptions.Add(i.ToString());
      }

      DepthOptions.Add("All");
    }//EoConst

    public Command ViewMember
    {
      get
      {
        // The command is built once and reused, and it raises the event with the tapped result.
        return mViewMember ??
            (mViewMember = new Command<calsavikCS_SimpleCalcResults>((taskobject) => ItemDetailSelected?.Invoke(this, taskobject)));
      }
    }//EoComm

    public void SetDepthOption(string strItem)
    {
      List<calsavikCS_SimpleCalcResults> myOptions = new List<calsavikCS_SimpleCalcResults>();
      // Matching uses ToLower, so "All" and "ALL" select the same branch.
      if (strItem.ToLower() == "all")
      {
        foreach(calsavikCS_SimpleCalcResults item in mSimple.AllPassedResults)
        {
          myOptions.Add(item);
        }
        ResultsItems.ReplaceRange(myOptions);
      }
      else if (strItem.ToLower() == "optimised")
      {
        // Reads the copy taken in the constructor rather than the design's current RefinedResults.
        foreach (calsavikCS_SimpleCalcResults item in mOrigRefinedResults)
        {
          myOptions.Add(item);
        }
        ResultsItems.ReplaceRange(myOptions);
      }
      else
      {
        int intVal;
        // Text that fails to parse leaves intVal at 0, and so does "0" itself. Both cases fall
        // back to the full list of passed results.
        int.TryParse(strItem, out intVal);
        if (intVal == 0)
        {
          foreach (calsavikCS_SimpleCalcResults item in mSimple.AllPassedResults)
          {
            myOptions.Add(item);
          }
          ResultsItems.ReplaceRange(myOptions);
        }
        else
        {
          // Any other parsed depth, such as 250, shows only the results that GetDepthResults
          // returns for that depth.
          foreach (calsavikCS_SimpleCalcResults item in mSimple.GetDepthResults(intVal))
          {
            myOptions.Add(item);
          }
          ResultsItems.ReplaceRange(myOptions);
        }
      }
    }//EoM


  }//EoC
}//EoN
