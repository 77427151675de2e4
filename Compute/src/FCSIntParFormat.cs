using Compute;

namespace Compute
{
/// <summary>
/// Holds per-parameter native lists sized by the parameter count. None of these lists is disposed
/// here, so their release is left to their finalizers.
/// </summary>
public class FCSIntParFormat
{
    private int m_Par;
    private VListFloat m_ParScaling;
    private VListBool m_LogFlag;
    private VListFloat m_LogZero;
    private VListFloat m_LogZeroScaling;
    private VListFloat m_ParRange;


    /// <summary>
    /// Each list gets capacity par, so a negative par wraps around when cast to ulong.
    /// </summary>
    public FCSIntParFormat(int par)
    {
        this.m_Par = par;
        this.m_ParScaling = new VListFloat(par);
        this.m_LogFlag = new VListBool(par);
        this.m_LogZero = new VListFloat(par);
        this.m_LogZeroScaling = new VListFloat(par);
        this.m_ParRange = new VListFloat(par);
    }

    /// <summary>
    /// Setting Par does not resize the lists, which keep their original capacity.
    /// </summary>
    public int Par
    {
        get
        {
            return m_Par;
        }
        set
        {
            m_Par = value;
        }
    }
    public VListFloat ParScaling
    {
        get
        {
            return m_ParScaling;
        }
        set
        {
            m_ParScaling = value;
        }
    }
    public VListFloat LogZero
    {
        get
        {
            return m_LogZero;
        }
        set
        {
            m_LogZero = value;
        }
    }
    public VListFloat LogZeroScaling
    {
        get
        {
            return m_LogZeroScaling;
        }
        set
        {
            m_LogZeroScaling = value;
        }
    }
    public VListBool LogFlag
    {
        get
        {
            return m_LogFlag;
        }
        set
        {
            m_LogFlag = value;
        }
    }
    public VListFloat ParRange
    {
        get
        {
            return m_ParRange;
        }
        set
        {
            m_ParRange = value;
        }
    }
}
}
