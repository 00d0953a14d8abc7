/*
 * Keeps the effects applied before a step runs, each with an activated flag. Activate applies all
 * of them, Deactivate undoes them, and the query methods look at the first entry of a given type.
 * The one effect type disables the skill cursor of the hero in values[0] on Activate and enables
 * it again on Deactivate.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSubStepPreEffect
{
    public enum Type
    {
        DisableSkillCursor,             //스킬 커서 비활성화.
    }

    private class PreEffect
    {
        public Type type;
        public object[] values;

        public bool activated;
    }

    private List<PreEffect> preEffectList = new List<PreEffect>();

    public void AddPreEffect(TutorialSubStepPreEffect.Type type, params object[] values)
    {
        PreEffect preEffect = new PreEffect();
        preEffect.type = type;
        preEffect.values = values;
        preEffect.activated = false;
        preEffectList.Add(preEffect);
    }

    /// <summary>
    /// Only checks whether an entry of this type was added, not whether it is active.
    /// </summary>
    public bool Valid(TutorialSubStepPreEffect.Type type)
    {
        int count = preEffectList.Count;
        for (int i = 0; i < count; i++)
        {
            if (preEffectList[i].type == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A type that was never added reports false, the same as one added but not activated.
    /// </summary>
    public bool Activated(TutorialSubStepPreEffect.Type type)
    {
        int count = preEffectList.Count;
        for (int i = 0; i < count; i++)
        {
            if (preEffectList[i].type == type)
            {
                return preEffectList[i].activated;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null when no entry of the type exists, so callers must check before indexing.
    /// </summary>
    public object[] Values(TutorialSubStepPreEffect.Type type)
    {
        int count = preEffectList.Count;
        for (int i = 0; i < count; i++)
        {
            if (preEffectList[i].type == type)
            {
                return preEffectList[i].values;
            }
        }
        return null;
    }

    /// <summary>
    /// Nothing guards against repeated calls, so each call applies every effect again. The flag is
    /// set before the effect runs.
    /// </summary>
    public void Activate()
    {
        int count = preEffectList.Count;
        for (int i = 0; i < count; i++)
        {
            PreEffect preEffect = preEffectList[i];
            preEffect.activated = true;

            switch (preEffect.type)
            {
                case Type.DisableSkillCursor:
                    {
                        TZSceneHelper.Scene().HeroManager_Get().Hero((HeroScriptData.Identifier)preEffect.values[0]).skill.DisableSkillCursor();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Re-enables the cursor even for entries that were never activated.
    /// </summary>
    public void Deactivate()
    {
        int count = preEffectList.Count;
        for (int i = 0; i < count; i++)
        {
            PreEffect preEffect = preEffectList[i];
            preEffect.activated = false;

            switch (preEffect.type)
            {
                case Type.DisableSkillCursor:
                    {
                        TZSceneHelper.Scene().HeroManager_Get().Hero((HeroScriptData.Identifier)preEffect.values[0]).skill.EnableSkillCursor();
                    }
                    break;
            }
        }
    }
}
