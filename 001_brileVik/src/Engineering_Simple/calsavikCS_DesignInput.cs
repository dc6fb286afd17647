/*
 * Holds one named design input value, optionally paired with design-certificate field data and a
 * list of images, and prints itself as "name: value". Clone gives a member-by-member copy in which
 * only the certificate data is cloned separately. The multi subclass adds a list of nested inputs
 * on top of the same fields.
 */
using System.Collections.Generic;
using solsaFen.Members;

namespace solsaFen.Engineering_Simple
{
  public class calsavikCS_DesignInput
  {
    protected string mFieldName;
    private string mFieldValue;

    protected calsavikCS_DesignCertFieldData mDCData;
    public calsavikCS_DesignCertFieldData DCData
    {
      get { return mDCData; }
      set { mDCData = value; }
    }

    private List<calsavikCS_Image> mImages = new List<calsavikCS_Image>();
    public List<calsavikCS_Image> Images
    {
      get { return mImages; }
      set { mImages = value; }
    }

    public string FieldName
    {
      get { return mFieldName; }
      set { mFieldName = value; }
    }

    public string FieldValue
    {
      get { return mFieldValue; }
      set { mFieldValue = value; }
    }


    public calsavikCS_DesignInput()
    {
    }

    public calsavikCS_DesignInput(string inFieldName, string inFieldValue, string DCInfo)
    {
      mFieldName = inFieldName;
      mFieldValue = inFieldValue;
      mDCData = new calsavikCS_DesignCertFieldData(DCInfo);
    }

    public calsavikCS_DesignInput(string inFieldName, string inFieldValue, calsavikCS_DesignCertFieldData DCInfo)
    {
      mFieldName = inFieldName;
      mFieldValue = inFieldValue;
      mDCData = DCInfo;
    }

    /// <summary>
    /// This overload leaves DCData null, which Clone checks for before cloning it.
    /// </summary>
    public calsavikCS_DesignInput(string inFieldName, string inFieldValue)
    {
      mFieldName = inFieldName;
      mFieldValue = inFieldValue;
    }

    /// <summary>
    /// For name "Span" and value "3600" this gives "Span: 3600"; a null name or value prints as an
    /// empty part.
    /// </summary>
    public override string ToString()
    {
      return mFieldName + ": " + mFieldValue;
    }

    /// <summary>
    /// MemberwiseClone copies references, so the copy shares the Images list with the original, and
    /// for the multi subclass also the DesignInputs list; only a non-null DCData is swapped for its
    /// own clone.
    /// </summary>
    public calsavikCS_DesignInput Clone()
    {
      calsavikCS_DesignInput newD = (calsavikCS_DesignInput)this.MemberwiseClone();
      if (mDCData != null)
      {
        newD.DCData = this.mDCData.Clone();
      }
      return newD;
    }
  }

  public class calsavikCS_DesignInputMulti : calsavikCS_DesignInput
  {
    private List<calsavikCS_DesignInput> mDesignInputs = new List<calsavikCS_DesignInput>();

    public List<calsavikCS_DesignInput> DesignInputs
    {
      get { return mDesignInputs; }
      set { mDesignInputs = value; }
    }

    public calsavikCS_DesignInputMulti() : base()
    {
    }
  }
}
