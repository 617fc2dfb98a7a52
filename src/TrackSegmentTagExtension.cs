/*
 * Defines which track segment tags may follow which, how many times some tags should repeat before
 * moving on, and which tags count as tutorials. A static constructor builds all three tables once,
 * before any extension method runs, and every query afterwards only reads them. Forward queries
 * look up a tag's own successor list, while GetBeforeCandidates inverts that same table by
 * scanning every entry.
 */
using UnityEngine;
using System.Collections.Generic;

public static class TrackSegmentTagExtension {
    /// <summary>
    /// Maps each tag to the tags allowed right after it; every enum value has an entry, possibly an
    /// empty one.
    /// </summary>
    private static Dictionary<TrackSegmentTag, List<TrackSegmentTag>> candidates;
    /// <summary>
    /// Holds only the tags whose minimum differs from the default of 1.
    /// </summary>
    private static Dictionary<TrackSegmentTag, int> minimumIterations;
    private static List<TrackSegmentTag> tutorialTags;

    /// <summary>
    /// The tutorial list is filled before the tables are built; the two Initialize calls depend
    /// neither on each other nor on that list.
    /// </summary>
    static TrackSegmentTagExtension() {
        tutorialTags = new List<TrackSegmentTag>();
        tutorialTags.Add(TrackSegmentTag.TutorialDoubleJump);
        tutorialTags.Add(TrackSegmentTag.TutorialGrapple);
        tutorialTags.Add(TrackSegmentTag.TutorialJump);
        tutorialTags.Add(TrackSegmentTag.TutorialLongJump);
        tutorialTags.Add(TrackSegmentTag.TutorialWrecking);

        InitializeCandidates();
        InitializeMinimumIterations();
    }

    /// <summary>
    /// Determines what type of segments come before the calling tag.
    /// </summary>
    public static List<TrackSegmentTag> GetBeforeCandidates(this TrackSegmentTag tag) {
        List<TrackSegmentTag> beforeCandidates = new List<TrackSegmentTag>();

        // Reverse lookup that collects every key whose successor list contains the tag. For
        // CityGroundLevel this yields Transition, CityDescendingBuilding, CityGroundLevelBasement,
        // CityGroundLevelCrossroads and CityUndergroundEnd, while Starter and TutorialStarter
        // yield nothing.
        foreach (KeyValuePair<TrackSegmentTag, List<TrackSegmentTag>> pair in candidates) {
            if (pair.Value.Contains(tag)) {
                beforeCandidates.Add(pair.Key);
            }
        }

        return beforeCandidates;
    }

    /// <summary>
    /// Get the segment types that can follow the calling tag.
    /// </summary>
    public static List<TrackSegmentTag> GetCandidates(this TrackSegmentTag tag) {
        // Returns a copy, so callers can remove or reorder entries without altering the shared
        // table.
        return new List<TrackSegmentTag>(candidates[tag]);
    }

    /// <summary>
    /// Gets the minimum number of times this tag must be selected before moving on.
    /// </summary>
    public static int GetMinimumIterations(this TrackSegmentTag tag) {
        if (minimumIterations.ContainsKey(tag)) {
            return minimumIterations[tag];
        }
        
        // Tags missing from the table, such as Transition or CityGroundLevel, need only one
        // selection.
        return 1;
    }

    /// <summary>
    /// Select a candidate randomly.
    /// </summary>
    public static TrackSegmentTag GetRandomCandidate(this TrackSegmentTag tag) {
        // Indexes the table directly, so every defined tag is found; the pick is made among that
        // tag's listed successors, for example one of five for CityGroundLevel.
        return candidates[tag].GetRandom();
    }

    /// <summary>
    /// Connects segment tags with associated types that can follow.
    /// Dead-ends and segments only encountered from the "outside" aren't included.
    /// </summary>
    private static void InitializeCandidates() {
        candidates = new Dictionary<TrackSegmentTag, List<TrackSegmentTag>>();
        TrackSegmentTag[] tags = (TrackSegmentTag[]) System.Enum.GetValues(typeof(TrackSegmentTag));

        foreach (TrackSegmentTag tag in tags) {
            // Seeding every enum value with an empty list means tags never mentioned below still
            // have an entry, so lookups find them and simply report no successors.
            candidates[tag] = new List<TrackSegmentTag>();
        }

        // Starting segment
        candidates[TrackSegmentTag.Starter].Add(TrackSegmentTag.Transition);

        // Game's not quite up and running
        candidates[TrackSegmentTag.Transition].Add(TrackSegmentTag.CityGroundLevel);

        // Transitions
        candidates[TrackSegmentTag.Transition].Add(TrackSegmentTag.PierSegment);
        candidates[TrackSegmentTag.Transition].Add(TrackSegmentTag.Hell);

        // Hell may follow itself or lead back to Transition, which in turn offers CityGroundLevel,
        // PierSegment or Hell again.
        candidates[TrackSegmentTag.Hell].Add(TrackSegmentTag.Hell);
        candidates[TrackSegmentTag.Hell].Add(TrackSegmentTag.Transition);

        // Tutorials
        candidates[TrackSegmentTag.TutorialStarter].Add(TrackSegmentTag.TutorialJump);
        // The tutorials form a single chain with exactly one successor per step, running from
        // TutorialStarter through Jump, LongJump, DoubleJump, Grapple and Wrecking, which leads to
        // Transition.
        candidates[TrackSegmentTag.TutorialJump].Add(TrackSegmentTag.TutorialLongJump);
        candidates[TrackSegmentTag.TutorialLongJump].Add(TrackSegmentTag.TutorialDoubleJump);
        candidates[TrackSegmentTag.TutorialDoubleJump].Add(TrackSegmentTag.TutorialGrapple);
        candidates[TrackSegmentTag.TutorialGrapple].Add(TrackSegmentTag.TutorialWrecking);
        candidates[TrackSegmentTag.TutorialWrecking].Add(TrackSegmentTag.Transition);

        // City
        candidates[TrackSegmentTag.CityAscendingBuildingInterior].Add(TrackSegmentTag.CityBuildingInterior);
        candidates[TrackSegmentTag.CityAscendingBuildingInterior].Add(TrackSegmentTag.CityDescendingBuilding);
        candidates[TrackSegmentTag.CityAscendingBuildingInterior].Add(TrackSegmentTag.CityBuildingTop);

        candidates[TrackSegmentTag.CityAscendingBuildingTop].Add(TrackSegmentTag.CityBuildingTop);

        candidates[TrackSegmentTag.CityBuildingInterior].Add(TrackSegmentTag.CityBuildingInterior);
        candidates[TrackSegmentTag.CityBuildingInterior].Add(TrackSegmentTag.CityBuildingTop);
        candidates[TrackSegmentTag.CityBuildingInterior].Add(TrackSegmentTag.CityDescendingBuilding);

        candidates[TrackSegmentTag.CityBuildingTop].Add(TrackSegmentTag.CityBuildingTop);
        candidates[TrackSegmentTag.CityBuildingTop].Add(TrackSegmentTag.CityDescendingBuilding);

        candidates[TrackSegmentTag.CityDescendingBuilding].Add(TrackSegmentTag.CityGroundLevelCrossroads);
        candidates[TrackSegmentTag.CityDescendingBuilding].Add(TrackSegmentTag.CityGroundLevel);

        candidates[TrackSegmentTag.CityGroundLevel].Add(TrackSegmentTag.CityAscendingBuildingInterior);
        candidates[TrackSegmentTag.CityGroundLevel].Add(TrackSegmentTag.CityAscendingBuildingTop);
        candidates[TrackSegmentTag.CityGroundLevel].Add(TrackSegmentTag.CityUndergroundStart);
        candidates[TrackSegmentTag.CityGroundLevel].Add(TrackSegmentTag.CityGroundLevelCrossroads);
        candidates[TrackSegmentTag.CityGroundLevel].Add(TrackSegmentTag.CityGroundLevelBasement);

        candidates[TrackSegmentTag.CityGroundLevelBasement].Add(TrackSegmentTag.CityGroundLevel);

        candidates[TrackSegmentTag.CityGroundLevelCrossroads].Add(TrackSegmentTag.CityGroundLevel);

        candidates[TrackSegmentTag.CityUndergroundStart].Add(TrackSegmentTag.CityUndergroundTunnel);

        candidates[TrackSegmentTag.CityUndergroundTunnel].Add(TrackSegmentTag.CityUndergroundTunnel);
        candidates[TrackSegmentTag.CityUndergroundTunnel].Add(TrackSegmentTag.CityUndergroundEnd);

        candidates[TrackSegmentTag.CityUndergroundEnd].Add(TrackSegmentTag.CityGroundLevel);

        // Pier
        candidates[TrackSegmentTag.PierSegment].Add(TrackSegmentTag.PierSegment);
    }

    /// <summary>
    /// Some tags make more sense to be repeated.
    /// </summary>
    private static void InitializeMinimumIterations() {
        minimumIterations = new Dictionary<TrackSegmentTag, int>();

        // Dictionary.Add throws on a repeated key, and an exception here would surface as a type
        // initialization failure on first use of any member of this class.
        minimumIterations.Add(TrackSegmentTag.CityBuildingInterior, 3);
        minimumIterations.Add(TrackSegmentTag.CityBuildingTop, 3);
        minimumIterations.Add(TrackSegmentTag.CityUndergroundTunnel, 10);
        minimumIterations.Add(TrackSegmentTag.PierSegment, 10);
        minimumIterations.Add(TrackSegmentTag.Hell, 6);
    }

    /// <summary>
    /// Is this segment a tutorial?
    /// </summary>
    public static bool IsTutorial(this TrackSegmentTag tag) {
        // Only the five tags added in the constructor count; TutorialStarter is not among them, so
        // it reports false.
        return tutorialTags.Contains(tag);
    }
}
