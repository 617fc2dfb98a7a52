public enum AlignmentType
{
	XTranslation,
	YTranslation,
	XScale,
	YScale
}
