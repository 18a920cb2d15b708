/// <summary>
/// The class that holds the data for the quest hint system.
/// </summary>
public class QuestHint
{
  public QuestHint(string desc, bool isObtained)
  {
    this.HintDescription = desc;
    this.IsHintObtained = isObtained;
  }

  /// <summary>
  /// A hint created without a flag starts unobtained.
  /// </summary>
  public QuestHint(string desc) : this(desc, false)
  {
  }

  public string HintDescription { get; private set; }

  public bool IsHintObtained { get; private set; }

  /// <summary>
  /// Obtain this hint.
  /// </summary>
  /// <returns>true if this method obtains the hint. false if the hint has already been obtained.</returns>
  public bool Obtain() {
    // Obtaining is one-way; repeat calls change nothing and return false, so callers react only to
    // the first discovery.
    if (this.IsHintObtained) {
      return false;
    }
    this.IsHintObtained = true;
    return true;
  }
}//END QuestHint
