using UnityEngine;

/// <summary>
/// Match3 item.
/// </summary>
public class Match3Item : Match3BaseItem
{
    /// <summary>
    /// Bouble (selection) gameObject.
    /// </summary>
    public GameObject selectEffect;
    public GameObject deleteEffect;

    /// <summary>
    /// Executes when loaded.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // Both effects start hidden; Highlight and Boom switch them on.
        selectEffect.SetActiveRecursively(false);
        deleteEffect.SetActiveRecursively(false);
    }

    /// <summary>
    /// Executes when enabled.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Executes when disabled.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
    }

    /// <summary>
    /// Highlight current item.
    /// </summary>
    /// <param name="enable">Enable bouble or not.</param>
    public void Highlight(bool enable)
    {
        selectEffect.SetActiveRecursively(enable);
    }
    public void Boom()
    {
        deleteEffect.SetActiveRecursively(true);
        // Requires a Sprite component on deleteEffect; GetComponent returns null otherwise and
        // this call throws.
        deleteEffect.GetComponent<Sprite>().PlayAnim(0);
    }

}
