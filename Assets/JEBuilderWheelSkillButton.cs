// A wheel slot for a hero skill (base of JEBuilderWheelGodSkillButton).
public class JEBuilderWheelSkillButton : JEBuilderWheelButton {
}
