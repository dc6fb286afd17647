/*
 * Runs the simple engineering calculation for every product in the parameters, picking one
 * calculation routine from the screen name. A single results collection is created here, handed
 * back through the out parameter and passed to each per-product call. An empty product list or a
 * screen name with no case throws. Many screens share a routine. Three roof beam screens choose
 * between the lintel calculation and VERNDC by span type.
 */
namespace solsaFen.Engineering_Simple
{
  static class calsavikDesignITEngineering
  {
    /// <summary>
    /// Precondition: ProductList must not be empty. AllResults is created only after that check,
    /// and the same instance goes to every per-product call, so all products work on one
    /// collection.
    /// </summary>
    static internal void RunEngineering(calsavikDesignITParameters designITParameters, out calsavikColl_CalcResults_AllSimple AllResults)
    {
      if (designITParameters.ProductList.Count == 0)
      {
        throw new calsavikCS_Exception("No products have been set", "RunEngineering");
      }
      AllResults = new calsavikColl_CalcResults_AllSimple();

      // Products run in list order; an exception from any routine ends the loop, so later products
      // are not calculated.
      foreach (calsavikCS_Product loopProduct in designITParameters.ProductList)
      {  //each product
        RunEngineeringForProduct(designITParameters, loopProduct, AllResults);
      }
    }

    /// <summary>
    /// The branch depends only on ScreenName, and for three screens on Spantype. Both come from the
    /// shared parameters, so every product in one run goes through the same routine, and only
    /// Product changes between calls.
    /// </summary>
    static private void RunEngineeringForProduct(calsavikDesignITParameters designITParameters, calsavikCS_Product Product, calsavikColl_CalcResults_AllSimple AllResults)
    {
      switch (designITParameters.ScreenName)
      {
        // Plain and commercial no-load bearer screens share BearerNoLoad, and TRIMMINGBEAM below
        // uses it too.
        case calsavikEnumScreenNames.BEARERNOLOAD:
        case calsavikEnumScreenNames.BEARERNOLOAD_COMM:
          calsavikDesignITEngineering_Flooring.BearerNoLoad(designITParameters, Product, AllResults);
          break;
        // LINTELLOADBEARING further down also routes to BearerLoadBearing.
        case calsavikEnumScreenNames.BEARERSINGLEUPPER:
          calsavikDesignITEngineering_Flooring.BearerLoadBearing(designITParameters, Product, AllResults);
          break;
        // Both two-storey screens, standard and internal, call the same routine, so the screen
        // name itself makes no difference to the result between them.
        case calsavikEnumScreenNames.BEARERTWOSTOREY:
          calsavikDesignITEngineering_Flooring.BearerLoadBearingTwoStorey(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.BEARERTWOSTOREYINTERNAL:
          calsavikDesignITEngineering_Flooring.BearerLoadBearingTwoStorey(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.POLEBEARERNOLOAD:
          calsavikDesignITEngineering_Flooring.PoleBearerNoLoad(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.POLEBEARERSINGLEUPPER:
          calsavikDesignITEngineering_Flooring.PoleBearerLoadBearing(designITParameters, Product, AllResults);
          break;
        // Four joist screens, including both deck screens, share FloorJoistNoLoad.
        case calsavikEnumScreenNames.FLOORJOISTNOLOAD:
        case calsavikEnumScreenNames.FLOORJOISTNOLOAD_COMM:
        case calsavikEnumScreenNames.DECKJOIST:
        case calsavikEnumScreenNames.DECK_EDGE_JOISTS:
          calsavikDesignITEngineering_Flooring.FloorJoistNoLoad(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.FLOORJOISTPARALLELLB:
          calsavikDesignITEngineering_Flooring.FloorJoistParallelLB(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.TRIMMINGJOIST:
          calsavikDesignITEngineering_Flooring.SubATRJOIST(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.TRIMMINGBEAM:
          calsavikDesignITEngineering_Flooring.BearerNoLoad(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.IJOISTBLOCKING:
          calsavikDesignITEngineering_Flooring.SubABlockingLB2s(designITParameters, Product, AllResults);
          break;
        // The lintel routine is also reached from CARPORTBEAMS, and from VERANDAHBEAMS,
        // UNDERPURLINS and PITCHINGBEAMS when the span type is Single.
        case calsavikEnumScreenNames.LINTEL:
          calsavikDesignITEngineering_Lintels.Lintels(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.LINTELLOADBEARING:
          calsavikDesignITEngineering_Flooring.BearerLoadBearing(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.LINTELSTRUTTINGBEAM:
          calsavikDesignITEngineering_Lintels.LintelsStrut(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.LINTELGIRD:
          calsavikDesignITEngineering_Lintels.LINTELGIRD(designITParameters, Product, AllResults);
          break;
        // The hip and gable cantilever screens share one routine.
        case calsavikEnumScreenNames.LINTELCANTHIP: // "Lintel Cantilever over Hip"
        case calsavikEnumScreenNames.LINTELCANTGABLE: // "Lintel Cantilever over Gable"
          calsavikDesignITEngineering_Lintels.SubALintelCantilever(designITParameters, Product, AllResults);
          break;
        // SubAstud serves STUD, STUDFLW and ASTUDJAMBSTUDLOWER, while the upper jamb stud has its
        // own routine.
        case calsavikEnumScreenNames.STUD:
          calsavikDesignITEngineering_Studs.SubAstud(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.STUDFLW:
          calsavikDesignITEngineering_Studs.SubAstud(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.ASTUDJAMBSTUDUPPER:
          calsavikDesignITEngineering_Studs.ASTUDJAMBSTUDUPPER(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.ASTUDJAMBSTUDLOWER:
          calsavikDesignITEngineering_Studs.SubAstud(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.ASTUDPOINTLOADUPPER:
          calsavikDesignITEngineering_Studs.ASTUDPOINTLOADUPPER(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.ASTUDPOINTLOADLOWER:
          calsavikDesignITEngineering_Studs.ASTUDPOINTLOADLOWER(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.ASTUDPOSTUPPER:
          calsavikDesignITEngineering_Studs.ASTUDPOSTUPPER(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.ASTUDPOSTLOWER:
          calsavikDesignITEngineering_Studs.ASTUDPOSTLOWER(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.WP_TOP_SINGLE:
          calsavikDesignITEngineering_Wallplates.WallPlates_Top_Single(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.WP_TOP_LOWER:
          calsavikDesignITEngineering_Wallplates.WallPlates_Top_Lower(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.WP_BOTTOM_SINGLE:
          calsavikDesignITEngineering_Wallplates.WallPlates_Bottom_Single(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.WP_BOTTOM_LOWER:
          calsavikDesignITEngineering_Wallplates.WallPlates_Bottom_Lower(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.WINDBEAM:
          calsavikDesignITEngineering_RoofBeams.AWINDBEAM(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.CEILINGJOISTS:
          calsavikDesignITEngineering_Ceiling.CeilingJoists(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.HANGINGBEAMS:
          calsavikDesignITEngineering_Ceiling.HangCeilingJoists(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.COUNTERBEAMS:
          calsavikDesignITEngineering_Ceiling.SubACOUNTER(designITParameters, Product, AllResults);
          break;
        // The three strutting-beam variants share one routine.
        case calsavikEnumScreenNames.STRUTTINGBEAM:
        case calsavikEnumScreenNames.STRUTTINGBEAMUB:
        case calsavikEnumScreenNames.STRUTTINGBEAMUC:
          calsavikDesignITEngineering_StruttingBeams.STRUTTINGBEAM(designITParameters, Product, AllResults);
          break;
        // CARPORTPURLINS further down uses this same Rafter routine.
        case calsavikEnumScreenNames.RAFTER:
          calsavikDesignITEngineering_Rafters.Rafter(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.HIPUP:
          calsavikDesignITEngineering_Rafters.SubAHIPUP(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.HIP:
          calsavikDesignITEngineering_Rafters.Hip(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.RIDGEBEAM:
        case calsavikEnumScreenNames.INTERBEAM:
        case calsavikEnumScreenNames.ROOFBEAMBRESSUMER:
          calsavikDesignITEngineering_RoofBeams.RoofBeams(designITParameters, Product, AllResults);
          break;
        // The span type picks the routine: Single runs the lintel calculation, and any other span
        // type runs VERNDC. UNDERPURLINS and PITCHINGBEAMS below make the same choice.
        case calsavikEnumScreenNames.VERANDAHBEAMS:
          if (designITParameters.Spantype == calsavikEnumSpanType.Single)
          {  //Lintel Calc
            calsavikDesignITEngineering_Lintels.Lintels(designITParameters, Product, AllResults);
          }
          else //DC Calc
          {
            calsavikDesignITEngineering_RoofBeams.VERNDC(designITParameters, Product, AllResults);
          }
          break;
        case calsavikEnumScreenNames.UNDERPURLINS:
          if (designITParameters.Spantype == calsavikEnumSpanType.Single)
          {  //Lintel Calc
            calsavikDesignITEngineering_Lintels.Lintels(designITParameters, Product, AllResults);
          }
          else //DC Calc
          {
            calsavikDesignITEngineering_RoofBeams.VERNDC(designITParameters, Product, AllResults);
          }
          break;
        case calsavikEnumScreenNames.PITCHINGBEAMS:
          if (designITParameters.Spantype == calsavikEnumSpanType.Single)
          {  //Lintel Calc
            calsavikDesignITEngineering_Lintels.Lintels(designITParameters, Product, AllResults);
          }
          else //DC Calc
          {
            calsavikDesignITEngineering_RoofBeams.VERNDC(designITParameters, Product, AllResults);
          }
          break;
        case calsavikEnumScreenNames.CARPORTBEAMS:
          calsavikDesignITEngineering_Lintels.Lintels(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.CARPORTPURLINS:
          calsavikDesignITEngineering_Rafters.Rafter(designITParameters, Product, AllResults);
          break;
        case calsavikEnumScreenNames.PLYFLOOR:
          calsavikDesignITEngineering_Flooring.SubPLYfloor(designITParameters, Product, AllResults);
          break;
        // Any screen name without a case throws with that name in the message. Nothing is run for
        // this product, and the loop in RunEngineering stops there.
        default:
          throw new calsavikCS_Exception(designITParameters.ScreenName + " not found", "RunEngineeringForProduct");
      }
    }
  }
}
